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

    public class BeneficiaryCreateRequest : BaseRequest
    {
        public string name { get; set; }
        public long bank_id { get; set; }
        public long branch_id { get; set; }
        public string account_no { get; set; }
        public string nickname { get; set; }
    }

    public class BeneficiaryEditRequest : BeneficiaryCreateRequest
    {
        public long id { get; set; }
    }

    public class BeneficiaryDeleteRequest : BaseRequest
    {
        public long id { get; set; }
    }

    public class CeftGetApproximatesRequest : ApproximatesRequest
    {
    }

    public class MobileCEFTPaymentRequest : PaymentRequest
    {
        public long beneficiary_id { get; set; }
        public decimal amount { get; set; }
    }

    public class CeftRequestForRefundRequest : GetFinalTransactionStatusRequest
    {
    }

    public class CeftChangeBeneficiaryRequest : GetFinalTransactionStatusRequest
    {
        public long beneficiary_id { get; set; }
    }

    public class MobileGetBillersRequest : BaseRequest
    {
    }

    public class MobileBillerAccountValidateRequest : BaseRequest
    {
    }

    public class BillerGetApproximatesRequest : BaseRequest
    {
    }

    public class MobileBillPaymentRequest : BaseRequest
    {
    }

    public class BillerSaveRequest : BaseRequest
    {
    }

    public class BillerUpdateRequest : BaseRequest
    {
    }

    public class BillerDeleteRequest : BaseRequest
    {
    }

    public class ThyagaGetApproximatesRequest : BaseRequest
    {
    }

    public class ThyagaPlaceOrderRequest : BaseRequest
    {
    }

    public class EChannellingDoctorListRequest : BaseRequest
    {
    }

    public class EChannellingSessionsRequest : BaseRequest
    {
    }

    public class EChannellingGetAppointmentDataRequest : BaseRequest
    {
    }

    public class EChannellingGetApproxymateRequest : BaseRequest
    {
    }

    public class EChannellingBookingRequest : BaseRequest
    {
    }

    public class EChannellingSavePatientRequest : BaseRequest
    {
    }

    public class EChannellingEditPatientRequest : BaseRequest
    {
    }

    public class EChannellingDeletePatientRequest : BaseRequest
    {
    }

    public class MobileGetTranHistoryRequest : BaseRequest
    {
    }
}
