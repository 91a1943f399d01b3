/*
 * Keeps a KYC row for each user. The back office lists these rows joined to the user's name and
 * country, with each stored image read back from disk as base64. It decides PENDING rows, or sends
 * a row back as REQUESTED with a remark. A user re-submits three base64 images, which Store writes
 * to disk; this returns the row to PENDING and clears the remark. Back-office changes all go
 * through Decide, which stamps status, remark, user and time, saves, then logs an APPROVE
 * activity. Registration also calls Store.
 */
namespace APay.Services.Mobile;

public interface IKycService
{
    Task<BaseResponse> GetAllKycs(GetAllKycsRequest request);
    Task<BaseResponse> UpdateKycStatus(UpdateKycStatusRequest request);
    Task<BaseResponse> CreateKycRequest(KycCreateRequest request);
    Task<BaseResponse> ReSubmitData(KycReSubmitRequest request);
    Task<BaseResponse> GetUserKycStatus(BaseRequest request);
}

// One KYC row a user: PENDING, then APPROVED or REJECTED, or REQUESTED again by the back office.
public class KycService(APayContext _db, IActivityLogService _activity, IConfiguration _configuration) : IKycService
{
    public const string REQUESTED = "REQUESTED";

    public async Task<BaseResponse> GetAllKycs(GetAllKycsRequest request)
    {
        // A null status lists every KYC. The inner join drops any KYC row whose user_id matches no
        // user.
        var rows = await _db.Kycs.Where(x => request.status == null || x.status == request.status)
            .Join(_db.AppUsers, k => k.user_id, u => u.id, (k, u) => new { k, u.username, u.first_name, u.last_name, u.country })
            .ToListAsync();
        // Images are read after ToListAsync, in memory, because Read uses the file system. A null
        // path or a missing file gives null instead of an error.
        return BaseResponse.Success(rows.Select(x => new
        {
            x.k.id, x.k.user_id, x.username, x.first_name, x.last_name, x.country, x.k.status, x.k.remark, x.k.updated_by, x.k.updated_at,
            front_image = Read(x.k.front_image), back_image = Read(x.k.back_image), selfie_image = Read(x.k.selfie_image)
        }));
    }

    public async Task<BaseResponse> UpdateKycStatus(UpdateKycStatusRequest request)
    {
        var kyc = await _db.Kycs.FindAsync(request.id);
        // A missing row gives a null status, which also fails this check. Both cases get the same
        // error, as does a row in REQUESTED, APPROVED or REJECTED.
        if (kyc?.status != Status.PENDING)
        {
            return BaseResponse.Error("No KYC waiting for a decision", ResponseCode.E_2004);
        }
        return await Decide(kyc, request.approve ? Status.APPROVED : Status.REJECTED, request.remark, request.Auth.Username);
    }

    public async Task<BaseResponse> CreateKycRequest(KycCreateRequest request)
    {
        var kyc = await _db.Kycs.FirstOrDefaultAsync(x => x.user_id == request.user_id);
        return kyc == null ? MakerChecker.NotFound<Kyc>() : await Decide(kyc, REQUESTED, request.remark, request.Auth.Username);
    }

    public async Task<BaseResponse> ReSubmitData(KycReSubmitRequest request)
    {
        // FirstAsync throws when the user has no KYC row, while CreateKycRequest answers NotFound
        // in that case.
        var kyc = await _db.Kycs.FirstAsync(x => x.user_id == request.Auth.id);
        if (!await Store(_configuration["UploadPath"], kyc, request))
        {
            return BaseResponse.Error("Images must be base64", ResponseCode.E_2001);
        }
        kyc.status = Status.PENDING;
        kyc.remark = null;
        kyc.updated_by = request.Auth.Username;
        kyc.updated_at = DateTime.Now;
        await _db.SaveChangesAsync();
        return BaseResponse.Success(new { kyc.status });
    }

    public async Task<BaseResponse> GetUserKycStatus(BaseRequest request)
    {
        var kyc = await _db.Kycs.FirstAsync(x => x.user_id == request.Auth.id);
        return BaseResponse.Success(new { kyc.status, kyc.remark });
    }

    // Saves the three images under UploadPath, which is not served, and points the KYC at them.
    public static async Task<bool> Store(string uploadPath, Kyc kyc, IKycImages images)
    {
        byte[][] files;
        try
        {
            // All three strings are decoded before any file is written, so one bad string leaves
            // no new files and the KYC unchanged.
            files = new[] { images.front_image, images.back_image, images.selfie_image }.Select(Convert.FromBase64String).ToArray();
        }
        catch (FormatException)
        {
            return false;
        }
        var folder = Directory.CreateDirectory(Path.Combine(uploadPath, "kyc")).FullName;
        // Every file gets a fresh GUID name, so a re-submission never overwrites an earlier image
        // file.
        var paths = new[] { "front", "back", "selfie" }.Select(x => Path.Combine(folder, $"{Guid.NewGuid():N}-{x}.jpg")).ToArray();
        for (var i = 0; i < 3; i++)
        {
            await File.WriteAllBytesAsync(paths[i], files[i]);
        }
        (kyc.front_image, kyc.back_image, kyc.selfie_image) = (paths[0], paths[1], paths[2]);
        return true;
    }

    private async Task<BaseResponse> Decide(Kyc kyc, string status, string remark, string username)
    {
        (kyc.status, kyc.remark, kyc.updated_by, kyc.updated_at) = (status, remark, username, DateTime.Now);
        await _db.SaveChangesAsync();
        // The activity is logged after the save succeeds, so a failed save logs nothing.
        await _activity.Info(ActivityTypes.APPROVE, $"KYC {kyc.id} {status}", username);
        return BaseResponse.Success(new { kyc.id, kyc.status });
    }

    private static string Read(string path) => path != null && File.Exists(path) ? Convert.ToBase64String(File.ReadAllBytes(path)) : null;
}
