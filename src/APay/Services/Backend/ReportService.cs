/*
 * Lists and generates settlement reports, and lists activity logs. Each report row stores its
 * type, the period it covers, its creator and a CSV-style text body. Generate refuses a type whose
 * period end already exists, then loads completed transfers updated in the period, writes one line
 * per transfer and a total line, and saves the report. The CEFT report covers yesterday; the
 * instant report covers today so far.
 */
using static ApplicationCore.Common.BaseResponse;

namespace APay.Services.Backend;

public interface IReportService
{
    Task<BaseResponse> GetSettlementReport(GetSettlementReportRequest request);
    Task<BaseResponse> GetInstantCeftSettlementReport(GetSettlementReportRequest request);
    Task<BaseResponse> GenerateCEFTSettlementReport(BaseRequest request);
    Task<BaseResponse> GenerateInstantCEFTSettlementReport(BaseRequest request);
    Task<BaseResponse> GetActivityLogReport(ActivityReportRequest request);
}

public class ReportService(APayContext _db) : IReportService
{
    public Task<BaseResponse> GetSettlementReport(GetSettlementReportRequest request) => List("CEFT", request);

    public Task<BaseResponse> GetInstantCeftSettlementReport(GetSettlementReportRequest request) => List("INSTANT_CEFT", request);

    /// <summary>
    /// The period runs from yesterday's midnight up to, but not including, today's midnight.
    /// </summary>
    public Task<BaseResponse> GenerateCEFTSettlementReport(BaseRequest request) => Generate("CEFT", DateTime.Today.AddDays(-1), DateTime.Today, request);

    /// <summary>
    /// The period runs from today's midnight up to the current moment, so its end differs on every
    /// call.
    /// </summary>
    public Task<BaseResponse> GenerateInstantCEFTSettlementReport(BaseRequest request) => Generate("INSTANT_CEFT", DateTime.Today, DateTime.Now, request);

    public async Task<BaseResponse> GetActivityLogReport(ActivityReportRequest request) => Success(await _db.ActivityLogs
        .Where(x => (request.username == null || x.username == request.username) && x.created_at >= request.from_date && x.created_at < request.to_date.AddDays(1)).ToListAsync());

    /// <summary>
    /// The filter uses the report's start, and to_date counts as a whole day because one day is
    /// added to the bound.
    /// </summary>
    private async Task<BaseResponse> List(string type, GetSettlementReportRequest request) => Success(await _db.Reports
        .Where(x => x.type == type && x.from_date >= request.from_date && x.from_date < request.to_date.AddDays(1)).ToListAsync());

    // Each period is settled once.
    private async Task<BaseResponse> Generate(string type, DateTime from, DateTime to, BaseRequest request)
    {
        // A duplicate means the same type and exactly the same period end.
        if (await _db.Reports.AnyAsync(x => x.type == type && x.to_date == to))
        {
            return Error("Already generated", ResponseCode.E_2001, System.Net.HttpStatusCode.UnprocessableEntity);
        }
        // Both report types select the same rows, completed "ceft" transactions by update time.
        var trans = await _db.Transactions.Where(x => x.type == "ceft" && x.status == "COMPLETED" && x.updated_at >= from && x.updated_at < to).ToListAsync();
        // Each line holds reference, created time in sortable format, account number read from the
        // details JSON, amount, currency, card amount and fee. The last line holds the count and
        // the amount sum; for example, 100 and 50 give "TOTAL,2,,150".
        var report = _db.Reports.Add(new Report { type = type, from_date = from, to_date = to, created_by = request.Auth?.Username, content = string.Join("\n", trans
            .Select(x => $"{x.reference},{x.created_at:s},{System.Text.Json.Nodes.JsonNode.Parse(x.details)?["account_no"]},{x.amount},{x.currency},{x.card_amount},{x.fee}")
            .Append($"TOTAL,{trans.Count},,{trans.Sum(x => x.amount)}")) }).Entity;
        await _db.SaveChangesAsync();
        return Success(report);
    }
}
