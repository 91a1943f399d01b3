using ApplicationCore.Common;

namespace APay.Requests.Backend
{
    public class AdvertisementSaveRequest : BaseRequest
    {
    }

    public class AdvertisementEditRequest : BaseRequest
    {
    }

    public class NewsSaveRequest : BaseRequest
    {
    }

    public class NewsEditRequest : BaseRequest
    {
    }

    public class NotificationSaveRequest : BaseRequest
    {
    }

    public class NotificationEditRequest : BaseRequest
    {
    }
}
