using ApplicationCore.Common;

namespace APay.Requests.Backend
{
    public class ThyagaGetTransactionsRequest : BaseRequest
    {
    }
}
