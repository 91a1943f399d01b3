namespace APay.Services.Mobile;

public interface ITranHistoryService
{
    Task<BaseResponse> CEFTHistory(MobileGetTranHistoryRequest request);
    Task<BaseResponse> OtherHistory(MobileGetTranHistoryRequest request);
}

public class TranHistoryService(APayContext db) : ITranHistoryService
{
    public Task<BaseResponse> CEFTHistory(MobileGetTranHistoryRequest r) => History(r, true);

    public Task<BaseResponse> OtherHistory(MobileGetTranHistoryRequest r) => History(r, false);

    private async Task<BaseResponse> History(MobileGetTranHistoryRequest r, bool ceft) => BaseResponse.Success(await db.Transactions
        .Where(x => x.user_id == r.Auth.id && (x.type == "ceft") == ceft && x.created_at >= r.from_date && x.created_at < r.to_date.AddDays(1)).OrderByDescending(x => x.created_at).ToListAsync());
}
