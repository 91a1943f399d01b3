using ApplicationCore.Common;

namespace APay.Requests.Backend
{
    public class AppUserListRequest : BaseRequest
    {
    }

    public class AppUserEnableDisableRequest : BaseRequest
    {
    }

    public class AppUserHoldRequest : BaseRequest
    {
    }

    public class GetHoldUserRequest : BaseRequest
    {
    }
}
