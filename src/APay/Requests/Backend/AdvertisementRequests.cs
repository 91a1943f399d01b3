using ApplicationCore.Common;

namespace APay.Requests.Backend
{
    public class AdvertisementSaveRequest : BaseRequest
    {
    }

    public class AdvertisementEditRequest : BaseRequest
    {
    }
}
