using ApplicationCore.Common;

namespace APay.Requests.Mobile
{
    public class CeftGetApproximatesRequest : BaseRequest
    {
    }

    public class MobileCEFTPaymentRequest : BaseRequest
    {
    }

    public class CeftRequestForRefundRequest : BaseRequest
    {
    }

    public class CeftChangeBeneficiaryRequest : BaseRequest
    {
    }
}
