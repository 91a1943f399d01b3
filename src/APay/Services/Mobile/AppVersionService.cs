/*
 * Records app versions through the maker-checker and answers update checks. CheckVersion compares
 * the caller's version with the approved versions for the same platform.
 */
namespace APay.Services.Mobile;

public interface IAppVersionService
{
    Task<BaseResponse> List(BaseRequest request);
    Task<BaseResponse> Create(AppVersionCreateRequest request);
    Task<BaseResponse> Approval(ApprovalRequest request);
    Task<BaseResponse> CheckVersion(MobileVersionCheckRequest request);
}

public class AppVersionService(APayContext _db, MakerChecker makerChecker) : ApprovableService<AppVersion>(makerChecker), IAppVersionService
{
    /// <summary>
    /// A null id means every call creates a new version row.
    /// </summary>
    public Task<BaseResponse> Create(AppVersionCreateRequest request) => _makerChecker.Save<AppVersion>(request, null, x => (x.platform, x.version, x.force_update) = (request.platform, request.version, request.force_update));

    // Must update if a newer approved version forces it, may if any is newer.
    public async Task<BaseResponse> CheckVersion(MobileVersionCheckRequest request)
    {
        // Ordering happens in memory because versions are compared as parsed Version values, not
        // as text. Parse pads missing parts, so "2.4" becomes 2.4.0.0.
        var all = (await _db.AppVersions.Where(x => x.platform == request.platform && x.status == Status.APPROVED).ToListAsync()).OrderBy(x => Parse(x.version));
        var newer = all.Where(x => Parse(x.version) > Parse(request.version));
        // For a caller on 2.3, with 2.4 approved and 2.5 approved and forced, latest is "2.5",
        // must_update is true and may_update is true.
        return BaseResponse.Success(new { latest = all.LastOrDefault()?.version, must_update = newer.Any(x => x.force_update), may_update = newer.Any() });
    }

    // A missing part counts as 0, so 2.4 equals 2.4.0.
    private static Version Parse(string version) => Version.Parse(string.Join('.', (version + ".0.0.0").Split('.').Take(4)));
}
