using ApplicationCore.Common;

namespace APay.Requests.Mobile
{
    public class MobileVersionCheckRequest : BaseRequest
    {
    }
}
