using ApplicationCore.Common;

namespace APay.Requests.Backend
{
    public class GetCeftTransactionsRequest : BaseRequest
    {
    }

    public class CeftTransactionRefundRequest : BaseRequest
    {
    }

    public class CEFTManualFundTransferRequest : BaseRequest
    {
    }

    public class CeftHoldTransactionRequest : BaseRequest
    {
    }

    public class CEFTTransactionRequest : BaseRequest
    {
    }

    public class BillerGetTransactionsRequest : BaseRequest
    {
        public string status { get; set; }
    }

    public class ThyagaGetTransactionsRequest : BaseRequest
    {
        public string status { get; set; }
    }

    public class EchannellingTransactionsRequest : BaseRequest
    {
        public string status { get; set; }
    }
}
