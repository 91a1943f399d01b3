/*
 * Covers an app user's life: registration and KYC, sign-in by PIN or by device signature, holds
 * and disabling, one-time codes by SMS and mail, and PIN changes. Codes are read back from the SMS
 * stub's message list and from the mail files in the fixture's pickup folder. Db opens a new scope
 * on each call, so each read sees the database as it is at that moment rather than entities cached
 * earlier.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using ApplicationCore.Persistence;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace API.Tests;

public class MobileUserTests(ApiFactory _api) : IClassFixture<ApiFactory>
{
    private async Task<int> Status(string url, object body, string token = null) => (await _api.Post(url, body, token)).Status;

    /// <summary>
    /// JsonElement.ToString gives a string's raw text, an array's JSON and True or False for a
    /// boolean, which is the form the asserts compare against.
    /// </summary>
    private async Task<string> Data(string url, object body, string name, string token = null) => (await _api.Post(url, body, token)).Body.GetProperty("data").GetProperty(name).ToString();

    private APayContext Db() => _api.Services.CreateScope().ServiceProvider.GetRequiredService<APayContext>();

    /// <summary>
    /// Registers with PIN 4321 and a +61 phone number; the username also forms the email address.
    /// </summary>
    private Task<int> Register(string username, string phone) => Status("/api/Mobile/user/register", new
    {
        Username = username, pin = "4321", dial_code = "+61", phone_no = phone, email = $"{username}@example.com", country = "AU",
        security_question_id = 2, security_answer = "Silva", front_image = "aW1n", back_image = "aW1n", selfie_image = "aW1n"
    });

    private Task<int> Login(string username, string pin) => Status("/api/Mobile/user/login", new { Username = username, pin });

    [Fact]
    public async Task RegisteredUserSignsInOnceApprovedAndChangesThePin()
    {
        Assert.Equal(200, await Register("nimal", "411111111"));
        // Both the username and the +61 phone number are taken, and the list holds exactly those
        // two fields.
        Assert.Equal("[\"username\",\"phone_no\"]", await Data("/api/Mobile/user/checkUniqueFields", new { Username = "nimal", dial_code = "+61", phone_no = "411111111" }, "taken"));
        // The same username with a new phone number is refused with 422.
        Assert.Equal(422, await Register("nimal", "499999999"));
        Assert.Equal("PENDING", await Data("/api/Mobile/user/checkStatus", new { Username = "nimal" }, "kyc_status"));
        // A pending user is refused with 403, unlike the 401 for a wrong PIN after approval.
        Assert.Equal(403, await Login("nimal", "4321"));

        var backend = await _api.BackendToken();
        var id = Db().AppUsers.Single(x => x.username == "nimal").id;
        // The back-office list filters by status and by text, which matches part of the username.
        Assert.Contains("nimal", (await _api.Post("/api/AppUser/list", new { status = "PENDING", text = "nim" }, backend)).Body.ToString());
        Assert.Equal(200, await Status("/api/AppUser/approve", new { id, approve = true }, backend));
        Assert.Equal(401, await Login("nimal", "0000"));
        var token = await Data("/api/Mobile/user/login", new { Username = "nimal", pin = "4321" }, "token");
        Assert.Equal(200, await Status("/api/Mobile/user/validatePin", new { pin = "4321" }, token));
        Assert.Equal(401, await Status("/api/Mobile/user/validatePin", new { pin = "1111" }, token));
        Assert.Equal(200, await Status("/api/Mobile/user/token", new { }, token));
        // A wrong old PIN gives 422 and leaves the PIN unchanged, so the next change with 4321
        // still works.
        Assert.Equal(422, await Status("/api/Mobile/user/pin-change-2", new { old_pin = "0000", new_pin = "5555" }, token));
        Assert.Equal(200, await Status("/api/Mobile/user/pin-change-2", new { old_pin = "4321", new_pin = "5555" }, token));
        Assert.Equal(200, await Login("nimal", "5555"));
    }

    [Fact]
    public async Task DisabledOrHeldUserIsRefused()
    {
        var backend = await _api.BackendToken();
        // Both users come from AppUserToken, so they are approved with PIN 1234; the returned
        // tokens are not used.
        _api.AppUserToken("disabled");
        _api.AppUserToken("held");
        var ids = Db().AppUsers.ToDictionary(x => x.username, x => x.id);
        await _api.Post("/api/AppUser/disable", new { id = ids["disabled"], disabled = true }, backend);
        await _api.Post("/api/AppUser/hold", new { id = ids["held"], hold = true, reason = "fraud check" }, backend);
        Assert.Equal(403, await Login("disabled", "1234"));
        Assert.Equal(403, await Login("held", "1234"));
        Assert.Contains("fraud check", (await _api.Post("/api/AppUser/list-hold-users", new { }, backend)).Body.ToString());
        // Releasing the hold lets the same PIN sign in again.
        await _api.Post("/api/AppUser/hold", new { id = ids["held"], hold = false }, backend);
        Assert.Equal(200, await Login("held", "1234"));
    }

    [Fact]
    public async Task BiometricSignInChecksTheSignatureOfTheSavedKey()
    {
        _api.AppUserToken("bio");
        using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        var keys = new { Username = "bio", DeviceUuid = "bio-phone", pin = "9999", public_key = Convert.ToBase64String(key.ExportSubjectPublicKeyInfo()) };
        // Saving a device key needs the user's PIN: 9999 is refused and 1234 is accepted.
        Assert.Equal(401, await Status("/api/Mobile/device/keys", keys));
        Assert.Equal(200, await Status("/api/Mobile/device/keys", keys with { pin = "1234" }));
        // Signs the UTF-8 text with SHA-256 in DER form; sign-in needs a signature over the
        // username, so a signature over other text fails.
        string Sign(string text) => Convert.ToBase64String(key.SignData(Encoding.UTF8.GetBytes(text), HashAlgorithmName.SHA256, DSASignatureFormat.Rfc3279DerSequence));
        var login = new { Username = "bio", DeviceUuid = "bio-phone", IsBiometric = true, signature = Sign("bio") };
        Assert.Equal(200, await Status("/api/Mobile/user/login", login));
        Assert.Equal(401, await Status("/api/Mobile/user/login", login with { signature = Sign("someone") }));
        Assert.Equal(401, await Status("/api/Mobile/user/login", login with { DeviceUuid = "other-phone" }));
        _api.AppUserToken("bio2");
        await _api.Post("/api/Mobile/device/save", new { keys.DeviceUuid, Username = "bio2" });
        // The device is now saved for bio2, but the key was registered for bio, so bio2's
        // signature is refused.
        Assert.Equal(401, await Status("/api/Mobile/user/login", login with { Username = "bio2", signature = Sign("bio2") }));
    }

    [Fact]
    public async Task RegistrationWithoutEmailOrPhoneTakesNeither()
    {
        var bare = new { Username = "bare1", pin = "4321", security_answer = "Silva", front_image = "aW1n", back_image = "aW1n", selfie_image = "aW1n" };
        Assert.Equal(200, await Status("/api/Mobile/user/register", bare));
        // Registrations without email or phone leave nothing taken, so a second bare registration
        // is also accepted.
        Assert.Equal("[]", await Data("/api/Mobile/user/checkUniqueFields", new { Username = "newcomer" }, "taken"));
        Assert.Equal(200, await Status("/api/Mobile/user/register", bare with { Username = "bare2" }));
        // An empty PIN-reset request is answered with 404.
        Assert.Equal(404, await Status("/api/Mobile/user/pin-change-1", new { }));
    }

    [Fact]
    public async Task OtpNeedsATokenAndIsRefusedWrongUsedOrExpired()
    {
        var send = new { DeviceUuid = "otp-phone", token = "guess", dial_code = "+61", phone_no = "433333333" };
        // send1 needs a token issued by soccery for the same device, and a guessed token is
        // refused.
        Assert.Equal(401, await Status("/api/Mobile/otp/send1", send));
        send = send with { token = await Data("/api/Mobile/general/soccery", new { send.DeviceUuid }, "token") };
        var reference = await Data("/api/Mobile/otp/send1", send, "reference");
        // The token works once; sending again with it is refused.
        Assert.Equal(401, await Status("/api/Mobile/otp/send1", send));
        // The SMS stub stores the recipient as dial code plus number, here +61433333333.
        var sms = (await _api.GetStub("/sms/messages")).EnumerateArray().Last(x => x.GetProperty("to").GetString() == "+61433333333");
        var code = Regex.Match(sms.GetProperty("text").GetString(), @"\d{6}").Value;
        // The wrong code always differs from the real one: it is 111111 when the real code is
        // 000000, and 000000 otherwise.
        Assert.Equal(422, await Status("/api/Mobile/otp/verify", new { reference, otp = code == "000000" ? "111111" : "000000" }));
        Assert.Equal(200, await Status("/api/Mobile/otp/verify", new { reference, otp = code }));
        // A code that has been used is refused on the second verify.
        Assert.Equal(422, await Status("/api/Mobile/otp/verify", new { reference, otp = code }));

        var token = await Data("/api/Mobile/general/soccery", new { send.DeviceUuid }, "token");
        reference = await Data("/api/Mobile/otp/send2", new { send.DeviceUuid, token, email = "late@example.com" }, "reference");
        var db = Db();
        // Setting expires_at to now means the mailed code has expired by the time it is verified.
        db.OneTimeCodes.Single(x => x.reference == reference).expires_at = DateTime.Now;
        db.SaveChanges();
        Assert.Equal(422, await Status("/api/Mobile/otp/verify", new { reference, otp = MailedCode("late@example.com") }));
    }

    [Fact]
    public async Task PinResetNeedsTheAnswerAndTheMailedCode()
    {
        await Register("resetter", "444444444");
        var email = "resetter@example.com";
        Assert.Contains("maiden", await Data("/api/Mobile/user/initial-pin-change-data", new { email }, "question"));
        var reference = await Data("/api/Mobile/user/pin-change-1", new { email }, "reference");
        var reset = new { email, reference, otp = MailedCode(email), security_answer = "Fernando", new_pin = "8888" };
        Assert.Equal(422, await Status("/api/Mobile/user/pin-change-3", reset));
        // The answer is checked after trimming and without regard to case, so the registered
        // answer in lower case with a leading space passes.
        Assert.Equal(200, await Status("/api/Mobile/user/pin-change-3", reset with { security_answer = " silva" }));
        // Still pending approval, so the new PIN is accepted but the sign-in refused.
        Assert.Equal(403, await Login("resetter", "8888"));
    }

    [Fact]
    public async Task KycIsDecidedResubmittedAndRequestedAgain()
    {
        await Register("kycuser", "455555555");
        var backend = await _api.BackendToken("checker", "Checker@123");
        Assert.Contains("\"selfie_image\":\"aW1n\"", (await _api.Post("/api/Kyc/get-all", new { status = "PENDING" }, backend)).Body.ToString());
        var user = Db().AppUsers.Single(u => u.username == "kycuser").id;
        var kyc = Db().Kycs.Single(x => x.user_id == user);
        Assert.Equal(200, await Status("/api/Kyc/update-status", new { kyc.id, approve = false, remark = "blurred" }, backend));
        // A KYC that has already been decided cannot be decided again and gets 404.
        Assert.Equal(404, await Status("/api/Kyc/update-status", new { kyc.id, approve = true }, backend));

        var token = _api.AppUserToken("kycowner");
        var db = Db();
        var owner = db.AppUsers.Single(x => x.username == "kycowner").id;
        // A rejected KYC row is inserted directly, so the owner can read its remark and resubmit.
        db.Kycs.Add(new Kyc { user_id = owner, status = "REJECTED", remark = "blurred" });
        db.SaveChanges();
        Assert.Equal("blurred", await Data("/api/Mobile/kyc/get-status", new { }, "remark", token));
        Assert.Equal("PENDING", await Data("/api/Mobile/kyc/re-submit", new { front_image = "bmV3", back_image = "bmV3", selfie_image = "bmV3" }, "status", token));
        await _api.Post("/api/Kyc/create-request", new { user_id = owner, remark = "passport expired" }, backend);
        // A back-office request sets the status to REQUESTED after the resubmission.
        Assert.Equal("REQUESTED", await Data("/api/Mobile/kyc/get-status", new { }, "status", token));
    }

    [Fact]
    public async Task ReferenceListsDevicesAndTestMail()
    {
        // The three reference lists need no token and are fetched in parallel; their JSON is
        // joined for the checks.
        var lists = string.Concat(await Task.WhenAll(new[] { "countries", "currencies/all", "securityQuestions" }.Select(async x => (await _api.Post($"/api/Mobile/{x}", new { })).Body.ToString())));
        Assert.Contains("\"LK\"", lists);
        Assert.Contains("\"AUD\"", lists);
        Assert.Contains("maiden", lists);
        Assert.Contains("support_email", (await _api.Post("/api/Mobile/configurations", new { }, _api.AppUserToken("configs"))).Body.ToString());
        await _api.Post("/api/Mobile/device/save", new { DeviceUuid = "d-1", Username = "someone", platform = "ios", push_token = "p-1" });
        // bound is true only for the username the device was saved with.
        Assert.Equal("True", await Data("/api/Mobile/device/check", new { DeviceUuid = "d-1", Username = "someone" }, "bound"));
        Assert.Equal("False", await Data("/api/Mobile/device/check", new { DeviceUuid = "d-1", Username = "else" }, "bound"));
        var client = _api.CreateClient();
        // The test mail endpoint needs a back-office token.
        Assert.Equal(401, (int)(await client.GetAsync("/Test/test")).StatusCode);
        client.DefaultRequestHeaders.Authorization = new("Bearer", await _api.BackendToken());
        Assert.Contains("\"sent\":true", await client.GetStringAsync("/Test/test"));
    }

    private string MailedCode(string to)
    {
        // Reads the last file, in directory order, that is addressed to the recipient and returns
        // the six digits after "code is"; if nothing matches, Groups[1].Value is an empty string.
        var mail = Directory.GetFiles($"{_api.Folder}/mail").Select(File.ReadAllText).Last(x => x.Contains($"To: {to}"));
        return Regex.Match(mail, @"code is (\d{6})").Groups[1].Value;
    }
}
