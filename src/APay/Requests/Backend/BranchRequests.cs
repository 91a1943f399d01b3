using ApplicationCore.Common;

namespace APay.Requests.Backend
{
    public class BranchEditRequest : BaseRequest
    {
    }

    public class BranchCreateRequest : BaseRequest
    {
    }
}
