/*
 * Returns the caller's transactions in a date range, newest first; CEFT history takes rows of type
 * "ceft" and other history every other type, through one shared query.
 */
namespace APay.Services.Mobile;

public interface ITranHistoryService
{
    Task<BaseResponse> CEFTHistory(MobileGetTranHistoryRequest request);
    Task<BaseResponse> OtherHistory(MobileGetTranHistoryRequest request);
}

public class TranHistoryService(APayContext _db) : ITranHistoryService
{
    public Task<BaseResponse> CEFTHistory(MobileGetTranHistoryRequest request) => History(request, true);

    public Task<BaseResponse> OtherHistory(MobileGetTranHistoryRequest request) => History(request, false);

    /// <summary>
    /// AddDays(1) with a strict less-than keeps to_date inclusive: a to_date of 10 March takes rows
    /// before 11 March 00:00.
    /// </summary>
    private async Task<BaseResponse> History(MobileGetTranHistoryRequest request, bool ceft) => BaseResponse.Success(await _db.Transactions
        .Where(x => x.user_id == request.Auth.id && (x.type == "ceft") == ceft && x.created_at >= request.from_date && x.created_at < request.to_date.AddDays(1)).OrderByDescending(x => x.created_at).ToListAsync());
}
