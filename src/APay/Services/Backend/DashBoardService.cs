/*
 * Serves the back-office dashboard figures from transactions and app users. Transaction figures go
 * through Group, which loads matching rows into memory and groups them by a key, giving each
 * group's count and summed amount. Load keeps only PAID, COMPLETED, ON_HOLD and REFUND_REQUESTED
 * rows within the requested date range, optionally of one type. User-country and status tallies go
 * through Count, which groups a string column in the database and returns counts only.
 * OverallTransactionCounts reads every transaction, so unlike the other transaction figures it
 * includes all statuses.
 */
using static ApplicationCore.Common.BaseResponse;

namespace APay.Services.Backend;

public interface IDashBoardService
{
    Task<BaseResponse> TotalCountsAndValues();
    Task<BaseResponse> TotalTransactionValues(DashboardGetTransactionRequest request);
    Task<BaseResponse> GetTotalTransactionsByMonth();
    Task<BaseResponse> GetAppUsersByCountry();
    Task<BaseResponse> CurrencyWiseTransactionValues();
    Task<BaseResponse> OverallTransactionCounts();
    Task<BaseResponse> GetTransactionCount(DashboardGetTransactionRequest request);
    Task<BaseResponse> GetTransactionValue(DashboardGetTransactionRequest request);
}

public class DashBoardService(APayContext _db) : IDashBoardService
{
    // Summed in memory: SQLite cannot sum decimals.
    private Task<List<Transaction>> Load(DashboardGetTransactionRequest request) => _db.Transactions
        .Where(x => new[] { Status.PAID, Status.COMPLETED, Status.ON_HOLD, Status.REFUND_REQUESTED }.Contains(x.status) && (request.type == null || x.type == request.type) && x.created_at >= request.from_date && x.created_at < request.to_date.AddDays(1)).ToListAsync();

    /// <summary>
    /// The key picks the grouping: type, created month or currency. For example, two "ceft" rows of
    /// 100 and 50 give key "ceft", count 2, value 150.
    /// </summary>
    private async Task<BaseResponse> Group(DashboardGetTransactionRequest request, Func<Transaction, string> key) =>
        Success((await Load(request)).GroupBy(key).Select(g => new { key = g.Key, count = g.Count(), value = g.Sum(x => x.amount) }));

    /// <summary>
    /// The grouping runs in the query because only counts are needed. Null column values form their
    /// own group with a null key.
    /// </summary>
    private static async Task<BaseResponse> Count(IQueryable<string> keys) => Success(await keys.GroupBy(k => k).Select(g => new { key = g.Key, count = g.Count() }).ToListAsync());

    /// <summary>
    /// A default request has a null type, so every type is included.
    /// </summary>
    public Task<BaseResponse> TotalCountsAndValues() => TotalTransactionValues(new());

    public Task<BaseResponse> TotalTransactionValues(DashboardGetTransactionRequest request) => Group(request, x => x.type);

    /// <summary>
    /// Keys are formatted as year and month, so all transactions in one calendar month fall into
    /// one group.
    /// </summary>
    public Task<BaseResponse> GetTotalTransactionsByMonth() => Group(new(), x => x.created_at.ToString("yyyy-MM"));

    public Task<BaseResponse> GetAppUsersByCountry() => Count(_db.AppUsers.Select(x => x.country));

    public Task<BaseResponse> CurrencyWiseTransactionValues() => Group(new(), x => x.currency);

    /// <summary>
    /// This tally has no status filter and no date range.
    /// </summary>
    public Task<BaseResponse> OverallTransactionCounts() => Count(_db.Transactions.Select(x => x.status));

    /// <summary>
    /// Counts the same rows that Group and GetTransactionValue see.
    /// </summary>
    public async Task<BaseResponse> GetTransactionCount(DashboardGetTransactionRequest request) => Success(new { count = (await Load(request)).Count });

    public async Task<BaseResponse> GetTransactionValue(DashboardGetTransactionRequest request) => Success(new { value = (await Load(request)).Sum(x => x.amount) });
}
