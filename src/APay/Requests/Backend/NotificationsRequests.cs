using ApplicationCore.Common;

namespace APay.Requests.Backend
{
    public class NotificationSaveRequest : BaseRequest
    {
    }

    public class NotificationEditRequest : BaseRequest
    {
    }
}
