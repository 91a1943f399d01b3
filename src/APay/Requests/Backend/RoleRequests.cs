using ApplicationCore.Common;

namespace APay.Requests.Backend
{
    public class RoleEditRequest : BaseRequest
    {
    }

    public class RoleCreateRequest : BaseRequest
    {
    }
}
