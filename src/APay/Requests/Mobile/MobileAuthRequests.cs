using ApplicationCore.Common;

namespace APay.Requests.Mobile
{
    public class MobileAuthRequest : BaseRequest
    {
        public string Username { get; set; }
        public string pin { get; set; }
        public string DeviceUuid { get; set; }
        public bool IsBiometric { get; set; }
        // Base64 signature over the username by the device's biometric key.
        public string signature { get; set; }
    }

    public class MobileValidatePinRequest : BaseRequest
    {
        public string pin { get; set; }
    }
}
