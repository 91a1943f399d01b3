using ApplicationCore.Common;

namespace APay.Requests.Mobile
{
    public class OTPTokenRequest : BaseRequest
    {
    }

    public class MobileOtpRequest1 : BaseRequest
    {
    }

    public class MobileOtpRequest2 : BaseRequest
    {
    }

    public class MobileOtpVerificationRequest : BaseRequest
    {
    }

    public class MobileSaveDeviceRequest : BaseRequest
    {
    }

    public class MobileDeviceCheckRequest : BaseRequest
    {
    }

    public class MobileSaveDeviceKeysRequest : BaseRequest
    {
    }
}
