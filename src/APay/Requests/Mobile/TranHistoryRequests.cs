using ApplicationCore.Common;

namespace APay.Requests.Mobile
{
    public class MobileGetTranHistoryRequest : BaseRequest
    {
    }
}
