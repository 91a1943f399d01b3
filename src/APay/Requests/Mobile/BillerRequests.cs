using ApplicationCore.Common;

namespace APay.Requests.Mobile
{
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
}
