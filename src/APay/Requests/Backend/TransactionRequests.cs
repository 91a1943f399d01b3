/*
 * Back-office filters and actions for transactions. The list requests filter by status, and the
 * manual transfer and hold requests reuse the refund request's id.
 */
namespace APay.Requests.Backend;

public class GetCeftTransactionsRequest : BaseRequest
{
    public string status { get; set; }
}

public class CeftTransactionRefundRequest : BaseRequest
{
    public long id { get; set; }
}

public class CEFTManualFundTransferRequest : CeftTransactionRefundRequest
{
}

public class CeftHoldTransactionRequest : CeftTransactionRefundRequest
{
    public bool hold { get; set; }
}

public class CEFTTransactionRequest : BaseRequest
{
    public long id { get; set; }
    /// <summary>
    /// Carries both an id and a reference for finding one transaction.
    /// </summary>
    public string reference { get; set; }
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
