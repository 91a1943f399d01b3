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

public class ReportService(APayContext db) : IReportService
{
    public Task<BaseResponse> GetSettlementReport(GetSettlementReportRequest r) => List("CEFT", r);

    public Task<BaseResponse> GetInstantCeftSettlementReport(GetSettlementReportRequest r) => List("INSTANT_CEFT", r);

    public Task<BaseResponse> GenerateCEFTSettlementReport(BaseRequest r) => Generate("CEFT", DateTime.Today.AddDays(-1), DateTime.Today, r);

    public Task<BaseResponse> GenerateInstantCEFTSettlementReport(BaseRequest r) => Generate("INSTANT_CEFT", DateTime.Today, DateTime.Now, r);

    public async Task<BaseResponse> GetActivityLogReport(ActivityReportRequest r) => Success(await db.ActivityLogs
        .Where(x => (r.username == null || x.username == r.username) && x.created_at >= r.from_date && x.created_at < r.to_date.AddDays(1)).ToListAsync());

    private async Task<BaseResponse> List(string type, GetSettlementReportRequest r) => Success(await db.Reports
        .Where(x => x.type == type && x.from_date >= r.from_date && x.from_date < r.to_date.AddDays(1)).ToListAsync());

    // Each period is settled once.
    private async Task<BaseResponse> Generate(string type, DateTime from, DateTime to, BaseRequest r)
    {
        if (await db.Reports.AnyAsync(x => x.type == type && x.to_date == to))
        {
            return Error("Already generated", ResponseCode.E_2001, System.Net.HttpStatusCode.UnprocessableEntity);
        }
        var trans = await db.Transactions.Where(x => x.type == "ceft" && x.status == "COMPLETED" && x.updated_at >= from && x.updated_at < to).ToListAsync();
        var report = db.Reports.Add(new Report { type = type, from_date = from, to_date = to, created_by = r.Auth?.Username, content = string.Join("\n", trans
            .Select(x => $"{x.reference},{x.created_at:s},{System.Text.Json.Nodes.JsonNode.Parse(x.details)?["account_no"]},{x.amount},{x.currency},{x.card_amount},{x.fee}")
            .Append($"TOTAL,{trans.Count},,{trans.Sum(x => x.amount)}")) }).Entity;
        await db.SaveChangesAsync();
        return Success(report);
    }
}
