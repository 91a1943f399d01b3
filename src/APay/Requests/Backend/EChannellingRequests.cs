using ApplicationCore.Common;

namespace APay.Requests.Backend
{
    public class EchannellingTransactionsRequest : BaseRequest
    {
    }
}
