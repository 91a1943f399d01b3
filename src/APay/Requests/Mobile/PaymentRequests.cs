using ApplicationCore.Common;

namespace APay.Requests.Mobile
{
    // An LKR amount to be priced in a card currency of a gateway provider.
    public class ApproximatesRequest : BaseRequest
    {
        public long provider_id { get; set; }
        public string currency { get; set; }
        public decimal amount { get; set; }
    }

    // Pays with one of the user's cards, in one of its provider's currencies.
    public class PaymentRequest : BaseRequest
    {
        public long card_id { get; set; }
        public string currency { get; set; }
    }

    public class GetFinalTransactionStatusRequest : BaseRequest
    {
        public long id { get; set; }
    }
}
