/*
 * Bodies the app sends to price and pay for services. Each price request extends
 * ApproximatesRequest and each payment extends PaymentRequest, adding its target: a beneficiary
 * for CEFT transfers, a biller account for bills, a product and recipient for Thyaga orders, a
 * session and patient for EChannelling bookings. Edit requests extend their create request with
 * id.
 */
namespace APay.Requests.Mobile;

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
    /// <summary>
    /// The CEFT transfer and the bill payment carry their own amount; the Thyaga order and the
    /// EChannelling booking carry none.
    /// </summary>
    public decimal amount { get; set; }
}

/// <summary>
/// Both reuse id from the final status request to name the transaction.
/// </summary>
public class CeftRequestForRefundRequest : GetFinalTransactionStatusRequest
{
}

public class CeftChangeBeneficiaryRequest : GetFinalTransactionStatusRequest
{
    public long beneficiary_id { get; set; }
}

public class MobileGetBillersRequest : BaseRequest
{
    public string category { get; set; }
}

public class MobileBillerAccountValidateRequest : BaseRequest
{
    public string biller_code { get; set; }
    public string account_no { get; set; }
}

public class BillerGetApproximatesRequest : ApproximatesRequest
{
}

public class MobileBillPaymentRequest : PaymentRequest
{
    public string biller_code { get; set; }
    public string account_no { get; set; }
    public decimal amount { get; set; }
}

/// <summary>
/// Saving a biller account takes the biller_code and account_no of the validate request plus a
/// nickname; an update adds id.
/// </summary>
public class BillerSaveRequest : MobileBillerAccountValidateRequest
{
    public string nickname { get; set; }
}

public class BillerUpdateRequest : BillerSaveRequest
{
    public long id { get; set; }
}

public class BillerDeleteRequest : BaseRequest
{
    public long id { get; set; }
}

public class ThyagaGetApproximatesRequest : ApproximatesRequest
{
}

public class ThyagaPlaceOrderRequest : PaymentRequest
{
    public string product_code { get; set; }
    public string recipient_name { get; set; }
    public string recipient_mobile { get; set; }
    public string message { get; set; }
}

public class EChannellingDoctorListRequest : BaseRequest
{
    public string speciality { get; set; }
    public string hospital { get; set; }
    public string name { get; set; }
}

public class EChannellingSessionsRequest : BaseRequest
{
    public long doctor_id { get; set; }
}

public class EChannellingGetAppointmentDataRequest : BaseRequest
{
    public long session_id { get; set; }
}

public class EChannellingGetApproxymateRequest : ApproximatesRequest
{
    /// <summary>
    /// Adds the session to the inherited provider, currency and amount.
    /// </summary>
    public long session_id { get; set; }
}

public class EChannellingBookingRequest : PaymentRequest
{
    public long session_id { get; set; }
    public long patient_id { get; set; }
}

public class EChannellingSavePatientRequest : BaseRequest
{
    public string name { get; set; }
    public string phone { get; set; }
    public string email { get; set; }
    public string nic { get; set; }
}

public class EChannellingEditPatientRequest : EChannellingSavePatientRequest
{
    public long id { get; set; }
}

public class EChannellingDeletePatientRequest : BaseRequest
{
    public long id { get; set; }
}

/// <summary>
/// As a DateRangeRequest, an omitted from_date starts at the earliest date and an omitted to_date
/// is open-ended.
/// </summary>
public class MobileGetTranHistoryRequest : Backend.DateRangeRequest
{
}
