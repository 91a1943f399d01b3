using ApplicationCore.Common;

namespace APay.Requests.Backend
{
    public class IPGCurrencyListRequest : BaseRequest
    {
    }

    public class IPGCurrencyCreateRequest : BaseRequest
    {
    }
}
