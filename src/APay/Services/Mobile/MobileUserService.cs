/*
 * Handles registration, status checks and PIN changes for mobile users. Register refuses a blank
 * username or any taken username, e-mail or phone. It then writes the KYC images, saves the user
 * to get its id, and adds the KYC row and any device binding in a second save. A logged-in user
 * changes the PIN with the old PIN (PINChange2). A forgotten PIN takes three calls:
 * InitialPINChangeData shows the security question for an e-mail, PINChange1 mails a code, and
 * PINChange3 checks the answer and the code before setting the new PIN. Security answers are
 * trimmed and lowercased before they are hashed or compared.
 */
namespace APay.Services.Mobile;

public interface IMobileUserService
{
    Task<BaseResponse> CheckUniqueFields(MobileCheckUniqueFieldsRequest request);
    Task<BaseResponse> CheckUserStatus(MobileCheckUserStatusRequest request);
    Task<BaseResponse> Register(MobileRegisterRequest request);
    Task<BaseResponse> InitialPINChangeData(MobileInitialPINChangeRequest request);
    Task<BaseResponse> PINChange1(MobilePINChangeRequest1 request);
    Task<BaseResponse> PINChange2(MobilePINChangeRequest2 request);
    Task<BaseResponse> PINChange3(MobilePINChangeRequest3 request);
}

public class MobileUserService(APayContext _db, Messenger _messenger, IConfiguration _configuration) : IMobileUserService
{
    public async Task<BaseResponse> CheckUniqueFields(MobileCheckUniqueFieldsRequest request) => BaseResponse.Success(new { taken = await Taken(request) });

    public async Task<BaseResponse> CheckUserStatus(MobileCheckUserStatusRequest request)
    {
        var user = await _db.AppUsers.FirstOrDefaultAsync(x => x.username == request.Username);
        if (user == null)
        {
            return MakerChecker.NotFound<AppUser>();
        }
        var kyc = await _db.Kycs.FirstOrDefaultAsync(x => x.user_id == user.id);
        // kyc_status is null when the user has no KYC row.
        return BaseResponse.Success(new { user.status, kyc_status = kyc?.status, user.disabled, user.hold, user.hold_reason });
    }

    // The user and the KYC start PENDING; the back office approves both.
    public async Task<BaseResponse> Register(MobileRegisterRequest request)
    {
        var taken = await Taken(request);
        // Taken lists the clashing fields. For example, a taken e-mail and phone give "Username
        // missing or already taken: email, phone_no".
        if (string.IsNullOrWhiteSpace(request.Username) || taken.Any())
        {
            return BaseResponse.Error($"Username missing or already taken: {string.Join(", ", taken)}", ResponseCode.E_2001);
        }
        var kyc = new Kyc { status = Status.PENDING, updated_by = request.Username };
        // Store runs before any row is added, so a bad image leaves no user, no KYC and no files.
        if (!await KycService.Store(_configuration["UploadPath"], kyc, request))
        {
            return BaseResponse.Error("Images must be base64", ResponseCode.E_2001);
        }
        var user = _db.AppUsers.Add(new AppUser
        {
            username = request.Username, first_name = request.first_name, last_name = request.last_name, dial_code = request.dial_code,
            phone_no = request.phone_no, email = request.email, address_line1 = request.address_line1, address_line2 = request.address_line2,
            city = request.city, country = request.country, default_language = request.default_language, pin = SupportUtils.Hash(request.pin),
            security_question_id = request.security_question_id, security_answer = SupportUtils.Hash(Answer(request.security_answer)),
            status = Status.PENDING, created_by = request.Username
        }).Entity;
        // This first save gives the user its generated id, which the KYC row needs as user_id
        // before it is added.
        await _db.SaveChangesAsync();
        kyc.user_id = user.id;
        _db.Kycs.Add(kyc);
        if (!string.IsNullOrEmpty(request.DeviceUuid))
        {
            await MobileGeneralService.Device(_db, request.DeviceUuid, user.username);
        }
        await _db.SaveChangesAsync();
        return BaseResponse.Success(new { user.id, user.username, user.status, kyc_status = kyc.status });
    }

    public async Task<BaseResponse> InitialPINChangeData(MobileInitialPINChangeRequest request)
    {
        var user = await ByEmail(request.email);
        // With no user, or no question id, the lookup falls back to id 0. When FindAsync finds
        // nothing, the answer is NotFound for the user.
        var question = await _db.SecurityQuestions.FindAsync(user?.security_question_id ?? 0);
        return question == null ? MakerChecker.NotFound<AppUser>() : BaseResponse.Success(new { security_question_id = question.id, question.question });
    }

    /// <summary>
    /// The code goes only to the e-mail. Its reference comes back to the client for PINChange3.
    /// </summary>
    public async Task<BaseResponse> PINChange1(MobilePINChangeRequest1 request) => await ByEmail(request.email) != null ? await _messenger.SendCode(request.email, false) : MakerChecker.NotFound<AppUser>();

    public async Task<BaseResponse> PINChange2(MobilePINChangeRequest2 request)
    {
        var user = await _db.AppUsers.FindAsync(request.Auth.id);
        // The old PIN is checked against the logged-in user's hash. SetPin then refuses an empty
        // new PIN.
        return SupportUtils.VerifyHash(request.old_pin, user.pin) ? await SetPin(user, request.new_pin) : Refused("Wrong PIN");
    }

    // The answer is checked before the code, so a wrong answer does not use up the code.
    public async Task<BaseResponse> PINChange3(MobilePINChangeRequest3 request)
    {
        var user = await ByEmail(request.email);
        if (user == null)
        {
            return MakerChecker.NotFound<AppUser>();
        }
        if (!SupportUtils.VerifyHash(Answer(request.security_answer), user.security_answer))
        {
            return Refused("Wrong answer");
        }
        // The e-mail is passed as the target, so a code sent anywhere else, for example by
        // SendOTP1, counts as unknown.
        var refusal = await _messenger.CheckCode(request.reference, request.otp, request.email);
        return refusal == null ? await SetPin(user, request.new_pin) : Refused(refusal);
    }

    private async Task<List<string>> Taken(MobileCheckUniqueFieldsRequest request)
    {
        var users = _db.AppUsers;
        // The three queries run one after another. The phone is checked only when a number is
        // given, and it must match together with its dial code.
        var checks = new (string Field, bool Taken)[]
        {
            ("username", await users.AnyAsync(x => x.username == request.Username)),
            ("email", await ByEmail(request.email) != null),
            ("phone_no", !string.IsNullOrWhiteSpace(request.phone_no) && await users.AnyAsync(x => x.dial_code == request.dial_code && x.phone_no == request.phone_no))
        };
        return checks.Where(x => x.Taken).Select(x => x.Field).ToList();
    }

    // A user may register without an e-mail, so none finds no one.
    private Task<AppUser> ByEmail(string email) => _db.AppUsers.FirstOrDefaultAsync(x => !string.IsNullOrWhiteSpace(email) && x.email == email);

    private async Task<BaseResponse> SetPin(AppUser user, string pin)
    {
        // An empty new PIN is refused after the old PIN, answer and code have already passed. In
        // PINChange3 the code is already used up by then.
        if (string.IsNullOrEmpty(pin))
        {
            return Refused("A new PIN is required");
        }
        user.pin = SupportUtils.Hash(pin);
        await _db.SaveChangesAsync();
        return BaseResponse.Success(new { changed = true });
    }

    /// <summary>
    /// For example, "  Blue " and "blue" both become "blue". A null answer stays null.
    /// </summary>
    private static string Answer(string answer) => answer?.Trim().ToLowerInvariant();

    private static BaseResponse Refused(string message) => BaseResponse.Error(message, ResponseCode.E_2001);
}
