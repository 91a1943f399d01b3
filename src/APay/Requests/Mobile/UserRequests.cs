/*
 * Bodies the app sends for sign-in, registration, PIN changes, one-time codes, device keys and
 * content. Shared fields reach several requests by inheritance. Registration extends the
 * unique-field check, the device save and key requests extend the device check, and the code
 * requests extend OTPTokenRequest for the device id.
 */
using System.ComponentModel.DataAnnotations;

namespace APay.Requests.Mobile;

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

/// <summary>
/// Lets code that handles KYC images take a registration or a resubmission alike.
/// </summary>
public interface IKycImages
{
    string front_image { get; }
    string back_image { get; }
    string selfie_image { get; }
}

public class MobileCheckUniqueFieldsRequest : BaseRequest
{
    /// <summary>
    /// The fields checked for uniqueness: username, email, and the phone as dial code plus number.
    /// </summary>
    public string Username { get; set; }
    public string email { get; set; }
    public string dial_code { get; set; }
    public string phone_no { get; set; }
}

public class MobileCheckUserStatusRequest : BaseRequest
{
    public string Username { get; set; }
}

public class MobileRegisterRequest : MobileCheckUniqueFieldsRequest, IKycImages
{
    public string first_name { get; set; }
    public string last_name { get; set; }
    public string address_line1 { get; set; }
    public string address_line2 { get; set; }
    public string city { get; set; }
    public string country { get; set; }
    public string default_language { get; set; }

    /// <summary>
    /// [Required] marks pin, the security answer and all three KYC images; the profile fields are
    /// optional to validation.
    /// </summary>
    [Required]
    public string pin { get; set; }
    public long security_question_id { get; set; }

    [Required]
    public string security_answer { get; set; }
    public string DeviceUuid { get; set; }

    // KYC documents, base64.
    [Required]
    public string front_image { get; set; }

    [Required]
    public string back_image { get; set; }

    [Required]
    public string selfie_image { get; set; }
}

/// <summary>
/// PIN change requests 1 and 3 inherit email from this request; request 2 carries the old and new
/// PIN instead.
/// </summary>
public class MobileInitialPINChangeRequest : BaseRequest
{
    public string email { get; set; }
}

public class MobilePINChangeRequest1 : MobileInitialPINChangeRequest
{
}

public class MobilePINChangeRequest2 : BaseRequest
{
    public string old_pin { get; set; }
    public string new_pin { get; set; }
}

/// <summary>
/// reference and otp match the reference and code that Messenger.CheckCode takes.
/// </summary>
public class MobilePINChangeRequest3 : MobileInitialPINChangeRequest
{
    public string reference { get; set; }
    public string otp { get; set; }
    public string security_answer { get; set; }
    public string new_pin { get; set; }
}

public class OTPTokenRequest : BaseRequest
{
    public string DeviceUuid { get; set; }
}

public class MobileOtpRequest1 : OTPTokenRequest
{
    /// <summary>
    /// token with the inherited DeviceUuid is the pair Messenger.UseToken takes; request 1 adds the
    /// phone and request 2 the email.
    /// </summary>
    public string token { get; set; }
    public string dial_code { get; set; }
    public string phone_no { get; set; }
}

public class MobileOtpRequest2 : OTPTokenRequest
{
    public string token { get; set; }
    public string email { get; set; }
}

public class MobileOtpVerificationRequest : BaseRequest
{
    public string reference { get; set; }
    public string otp { get; set; }
}

/// <summary>
/// Derives from MobileDeviceCheckRequest, declared just below, for DeviceUuid and Username.
/// </summary>
public class MobileSaveDeviceRequest : MobileDeviceCheckRequest
{
    public string platform { get; set; }
    public string push_token { get; set; }
}

public class MobileDeviceCheckRequest : BaseRequest
{
    public string DeviceUuid { get; set; }
    public string Username { get; set; }
}

public class MobileSaveDeviceKeysRequest : MobileDeviceCheckRequest
{
    public string pin { get; set; }
    public string public_key { get; set; }
}

public class KycReSubmitRequest : BaseRequest, IKycImages
{
    [Required]
    public string front_image { get; set; }

    [Required]
    public string back_image { get; set; }

    [Required]
    public string selfie_image { get; set; }
}

public class MobileVersionCheckRequest : BaseRequest
{
    public string platform { get; set; }

    [Required, RegularExpression(@"^\d{1,9}(\.\d{1,9}){1,3}$")]
    public string version { get; set; }
}

public class IPGProviderGetAllRequest : BaseRequest
{
}

public class DeleteCardRequest : BaseRequest
{
    public long card_id { get; set; }
}

public class AdvertisementGetByCountryRequest : BaseRequest
{
    public string country { get; set; }
}

public class NewsGetRequest : BaseRequest
{
}

public class NotificationGetByCountryRequest : BaseRequest
{
    public string country { get; set; }
}

public class CardPaymentNotificationRequest : BaseRequest
{
    public string ChannelID { get; set; }
    public long TranID { get; set; }
}
