/*
 * Serves the app's lookup lists, one-time codes and device binding. Sending a code takes two
 * steps. GetOTPToken issues a code-less token tied to the DeviceUuid. SendOTP1 (SMS) or SendOTP2
 * (mail) then uses up that token from the same device and has Messenger send a six-digit code,
 * whose reference VerifyOTP checks later. Device rows are keyed by DeviceUuid. SaveDevice and
 * SaveDeviceKeys both go through Device, which rebinds the row to the given user. SaveDeviceKeys
 * requires the user's PIN before it stores the public key that biometric login verifies.
 */
using System.Net.Mail;

namespace APay.Services.Mobile;

public interface IMobileGeneralService
{
    Task<BaseResponse> GetAllCurrencies(BaseRequest request);
    Task<BaseResponse> GetCountries(BaseRequest request);
    Task<BaseResponse> GetOTPToken(OTPTokenRequest request);
    Task<BaseResponse> SendOTP1(MobileOtpRequest1 request);
    Task<BaseResponse> SendOTP2(MobileOtpRequest2 request);
    Task<BaseResponse> VerifyOTP(MobileOtpVerificationRequest request);
    Task<BaseResponse> SaveDevice(MobileSaveDeviceRequest request);
    Task<BaseResponse> CheckDevice(MobileDeviceCheckRequest request);
    Task<BaseResponse> SaveDeviceKeys(MobileSaveDeviceKeysRequest request);
    Task<BaseResponse> GetSecurityQuestions(BaseRequest request);
    Task<BaseResponse> GetConfigurations(BaseRequest request);
    Task<BaseResponse> SendTestMail();
}

public class MobileGeneralService(APayContext _db, Messenger _messenger, IConfiguration _configuration) : IMobileGeneralService
{
    public async Task<BaseResponse> GetAllCurrencies(BaseRequest request) => BaseResponse.Success(await _db.Currencies.ToListAsync());

    public async Task<BaseResponse> GetCountries(BaseRequest request) => BaseResponse.Success(await _db.Countries.ToListAsync());

    public async Task<BaseResponse> GetSecurityQuestions(BaseRequest request) => BaseResponse.Success(await _db.SecurityQuestions.ToListAsync());

    /// <summary>
    /// ToDictionaryAsync throws if two configuration rows share a key.
    /// </summary>
    public async Task<BaseResponse> GetConfigurations(BaseRequest request) => BaseResponse.Success(await _db.Configurations.ToDictionaryAsync(x => x.key, x => x.value));

    public async Task<BaseResponse> GetOTPToken(OTPTokenRequest request)
    {
        if (string.IsNullOrWhiteSpace(request.DeviceUuid))
        {
            return BaseResponse.Error("DeviceUuid is required", ResponseCode.E_2001, HttpStatusCode.BadRequest);
        }
        var token = await _messenger.IssueToken(request.DeviceUuid);
        return BaseResponse.Success(new { token = token.reference, token.expires_at });
    }

    /// <summary>
    /// The SMS target is the dial code followed directly by the number, so "+94" and "771234567"
    /// become "+94771234567".
    /// </summary>
    public async Task<BaseResponse> SendOTP1(MobileOtpRequest1 request) => await SendCode(request, request.token, request.dial_code + request.phone_no, true);

    public async Task<BaseResponse> SendOTP2(MobileOtpRequest2 request) => await SendCode(request, request.token, request.email, false);

    private async Task<BaseResponse> SendCode(OTPTokenRequest request, string token, string target, bool sms)
    {
        // The token is used up before the code is sent. If the SMS then fails, the client needs a
        // new token from GetOTPToken.
        if (!await _messenger.UseToken(token, request.DeviceUuid))
        {
            return BaseResponse.Error("The token is unknown, used or expired", ResponseCode.E_2002);
        }
        return await _messenger.SendCode(target, sms);
    }

    public async Task<BaseResponse> VerifyOTP(MobileOtpVerificationRequest request)
    {
        // No target is passed, so only the reference and the code are matched. A right code is
        // used up and fails on a second check.
        var refusal = await _messenger.CheckCode(request.reference, request.otp);
        return refusal == null ? BaseResponse.Success(new { verified = true }) : BaseResponse.Error(refusal, ResponseCode.E_2001);
    }

    public async Task<BaseResponse> SaveDevice(MobileSaveDeviceRequest request)
    {
        // If this device was bound to another username, Device clears its public key, and
        // biometric login needs SaveDeviceKeys again.
        var device = await Device(_db, request.DeviceUuid, request.Username);
        device.platform = request.platform;
        device.push_token = request.push_token;
        await _db.SaveChangesAsync();
        return BaseResponse.Success(device);
    }

    public async Task<BaseResponse> CheckDevice(MobileDeviceCheckRequest request) => BaseResponse.Success(new { bound = await _db.Devices.AnyAsync(x => x.device_uuid == request.DeviceUuid && x.username == request.Username) });

    public async Task<BaseResponse> SaveDeviceKeys(MobileSaveDeviceKeysRequest request)
    {
        var user = await _db.AppUsers.FirstOrDefaultAsync(x => x.username == request.Username);
        if (user == null || !SupportUtils.VerifyHash(request.pin, user.pin))
        {
            return BaseResponse.Error("Invalid username or PIN", ResponseCode.E_2002);
        }
        // The username comes from the database row rather than the request, so the binding matches
        // the row that Authenticate looks up.
        var device = await Device(_db, request.DeviceUuid, user.username);
        device.public_key = request.public_key;
        await _db.SaveChangesAsync();
        return BaseResponse.Success(new { device.device_uuid, device.username });
    }

    public async Task<BaseResponse> SendTestMail()
    {
        var to = _configuration["Smtp:TestTo"];
        try
        {
            // If Smtp:PickupDirectory is set, the mail is written as a file. Only SmtpException
            // becomes an error response.
            await _messenger.SendMail(to, "APay test mail", $"Sent by the APay API at {DateTime.Now:u}.");
            return BaseResponse.Success(new { sent = true, to });
        }
        catch (SmtpException ex)
        {
            return BaseResponse.Error(ex.Message, ResponseCode.E_2005, HttpStatusCode.BadGateway);
        }
    }

    // The device row for a DeviceUuid, now bound to this user; added when new. Another user's key
    // does not carry over.
    public static async Task<Device> Device(APayContext db, string uuid, string username)
    {
        // A new row is only added to the context, and the caller's SaveChangesAsync stores it. A
        // row already bound to this username keeps its public key.
        var device = await db.Devices.FirstOrDefaultAsync(x => x.device_uuid == uuid) ?? db.Devices.Add(new Device { device_uuid = uuid }).Entity;
        if (device.username != username)
        {
            (device.username, device.public_key) = (username, null);
        }
        return device;
    }
}
