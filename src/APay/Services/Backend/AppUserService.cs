/*
 * Back-office handling of app users. Listing and approval go through MakerChecker, which orders,
 * logs and guards approvals. Enable/disable and hold change the row directly through Update, with
 * no approval step, and each change is logged as an EDIT.
 */
namespace APay.Services.Backend;

public interface IAppUserService
{
    Task<BaseResponse> List(AppUserListRequest request);
    Task<BaseResponse> EnableDisable(AppUserEnableDisableRequest request);
    Task<BaseResponse> Approval(ApprovalRequest request);
    Task<BaseResponse> holdAppUser(AppUserHoldRequest request);
    Task<BaseResponse> GETHoldUserList(GetHoldUserRequest request);
}

public class AppUserService(APayContext _db, MakerChecker _makerChecker, IActivityLogService _activity) : IAppUserService
{
    public async Task<BaseResponse> List(AppUserListRequest request)
    {
        // A null text becomes empty, and Contains with an empty string matches every value, so
        // only status and country then filter.
        var text = request.text ?? "";
        return await _makerChecker.List(request, _db.AppUsers.Where(x => (request.status == null || x.status == request.status)
            && (request.country == null || x.country == request.country)
            && (x.username.Contains(text) || x.first_name.Contains(text) || x.last_name.Contains(text) || x.email.Contains(text) || x.phone_no.Contains(text))));
    }

    public async Task<BaseResponse> Approval(ApprovalRequest request) => await _makerChecker.Approve<AppUser>(request);

    public async Task<BaseResponse> EnableDisable(AppUserEnableDisableRequest request) => await Update(request, request.id, request.disabled ? "disabled" : "enabled", x => x.disabled = request.disabled);

    /// <summary>
    /// Example: hold true with reason x stores (true, x) and logs "held: x"; hold false stores
    /// (false, null) and logs "released".
    /// </summary>
    public async Task<BaseResponse> holdAppUser(AppUserHoldRequest request) => await Update(request, request.id, request.hold ? $"held: {request.reason}" : "released", x => (x.hold, x.hold_reason) = (request.hold, request.hold ? request.reason : null));

    public async Task<BaseResponse> GETHoldUserList(GetHoldUserRequest request) => await _makerChecker.List(request, _db.AppUsers.Where(x => x.hold));

    private async Task<BaseResponse> Update(BaseRequest request, long id, string what, Action<AppUser> apply)
    {
        var user = await _db.AppUsers.FindAsync(id);
        if (user == null)
        {
            return MakerChecker.NotFound<AppUser>();
        }
        apply(user);
        await _db.SaveChangesAsync();
        await _activity.Info(ActivityTypes.EDIT, $"AppUser {user.id} {what}", request.Auth.Username);
        // Answers with the flags both callers can change, whichever one changed.
        return BaseResponse.Success(new { user.id, user.disabled, user.hold, user.hold_reason });
    }
}
