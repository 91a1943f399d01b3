/*
 * Mobile login finds the user by username. It then checks either the hashed PIN or, for biometric
 * login, an ECDSA signature of the username against the public key saved for that device and user.
 * Login, biometric login and token refresh all end in Login, which checks status, disabled and
 * hold in that order before it issues a signed mobile token with the profile fields. ValidatePIN
 * only reports whether a PIN matches the logged-in user's hash.
 */
using System.Security.Cryptography;
using System.Text;
using APay.Responses.Mobile;

namespace APay.Services.Mobile;

public interface IMobileAuthService
{
    Task<BaseResponse> Authenticate(MobileAuthRequest request);
    Task<BaseResponse> ValidatePIN(MobileValidatePinRequest request);
    Task<BaseResponse> RefreshJwtToken(BaseRequest request);
}

public class MobileAuthService(APayContext _db, IConfiguration _configuration) : IMobileAuthService
{
    public async Task<BaseResponse> Authenticate(MobileAuthRequest request)
    {
        var user = await _db.AppUsers.FirstOrDefaultAsync(x => x.username == request.Username);
        // An unknown user and a wrong PIN or signature both end in the same Unauthorized answer,
        // so the response does not show which check failed.
        var valid = user != null && (request.IsBiometric ? await SignatureValid(request) : SupportUtils.VerifyHash(request.pin, user.pin));
        return Login(valid ? user : null);
    }

    public async Task<BaseResponse> ValidatePIN(MobileValidatePinRequest request)
    {
        var user = await _db.AppUsers.FindAsync(request.Auth.id);
        return SupportUtils.VerifyHash(request.pin, user?.pin) ? BaseResponse.Success(new { valid = true }) : Unauthorized();
    }

    public async Task<BaseResponse> RefreshJwtToken(BaseRequest request) => Login(await _db.AppUsers.FindAsync(request.Auth.id));

    // The signature over the username, by the key device/keys saved for this user's device.
    private async Task<bool> SignatureValid(MobileAuthRequest request)
    {
        var device = await _db.Devices.FirstOrDefaultAsync(x => x.device_uuid == request.DeviceUuid && x.username == request.Username && x.public_key != null);
        try
        {
            using var key = ECDsa.Create();
            // A missing device, or a key or signature that is not valid base64 or DER, lands in
            // the catch and answers false.
            key.ImportSubjectPublicKeyInfo(Convert.FromBase64String(device?.public_key ?? ""), out _);
            // The signed bytes are the UTF-8 username. The signature must be DER-encoded
            // (Rfc3279DerSequence), not the raw r||s form.
            return key.VerifyData(Encoding.UTF8.GetBytes(request.Username), Convert.FromBase64String(request.signature ?? ""), HashAlgorithmName.SHA256, DSASignatureFormat.Rfc3279DerSequence);
        }
        catch (Exception ex) when (ex is CryptographicException or FormatException)
        {
            return false;
        }
    }

    private BaseResponse Login(AppUser user)
    {
        if (user == null)
        {
            return Unauthorized();
        }
        // The first check that fails decides the refusal. For example, a PENDING user who is also
        // disabled gets "Registration is PENDING".
        var refusal = user.status != Status.APPROVED ? $"Registration is {user.status}" : user.disabled ? "User is disabled" : user.hold ? $"User is on hold: {user.hold_reason}" : null;
        if (refusal != null)
        {
            return BaseResponse.Error(refusal, ResponseCode.E_2003);
        }
        var auth = new Auth { id = user.id, Username = user.username, type = Auth.MOBILE };
        return BaseResponse.Success(new MobileLoginResponse
        {
            token = SupportUtils.CreateToken(auth, _configuration["SecretKey"]),
            username = user.username,
            first_name = user.first_name,
            last_name = user.last_name,
            country = user.country,
            default_language = user.default_language
        });
    }

    private static BaseResponse Unauthorized() => BaseResponse.Error("Invalid username, PIN or signature", ResponseCode.E_2002);
}
