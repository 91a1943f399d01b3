/*
 * Seeds four transactions into the database, then checks through the API that the dashboard
 * figures, the settlement and instant settlement reports, the activity report and the mobile
 * history reflect them. Data flattens each response, so every check compares concatenated strings
 * against a literal or a regex.
 */
using ApplicationCore.Persistence;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace API.Tests;

public class ReportTests(ApiFactory _api) : IClassFixture<ApiFactory>
{
    /// <summary>
    /// Defaults to an empty body and the backend token, then strips the key, count and value labels
    /// and all quotes, so {"key":"ceft","count":2,"value":1050.0} becomes {ceft,2,1050.0}.
    /// </summary>
    private async Task<string> Data(string path, object body = null, string token = null) =>
        System.Text.RegularExpressions.Regex.Replace((await _api.Post("/api/" + path, body ?? new { }, token ?? await _api.BackendToken())).Body.GetProperty("data").ToString(), "\"(key|count|value)\":|\"", "");

    [Fact]
    public async Task FiguresReportsAndHistory()
    {
        var ann = _api.AppUserToken("ann");
        _api.AppUserToken("bob");
        var db = _api.Services.CreateScope().ServiceProvider.GetRequiredService<APayContext>();
        // Only the FAILED 700 row is dated yesterday, and the expected totals leave it out: ceft
        // is 1000 + 50 = 1050.
        db.AddRange(new[] { (1, "ceft", "COMPLETED", 1000m), (1, "ceft", "FAILED", 700m), (1, "bill", "PAID", 300m), (2, "ceft", "COMPLETED", 50m) }.Select(t => new Transaction { user_id = t.Item1, type = t.Item2, status = t.Item3, amount = t.Item4, currency = "LKR", created_at = DateTime.Now.AddDays(t.Item4 == 700 ? -1 : 0), details = "{\"account_no\":9}" }));
        db.SaveChanges();
        // Task.WhenAll keeps the array order, so the eight results are joined in the order they
        // are listed.
        Assert.Equal($"[{{ceft,2,1050.0}},{{bill,1,300.0}}][{{bill,1,300.0}}][{{{DateTime.Now:yyyy-MM},3,1350.0}}][{{AU,2}}][{{LKR,3,1350.0}}][{{COMPLETED,2}},{{FAILED,1}},{{PAID,1}}]{{1}}{{300.0}}",
            string.Concat(await Task.WhenAll("totalCountsAndValues totalTransactionValues getTotalTransactionsByMonth getAppUsersByCountry currencyWiseTransactionValues overallTransactionCounts tranCount tranValue".Split().Select(x => Data("Dashboard/" + x, new { type = "bill" })))));
        var gen = "Report/generate-settlement-report";
        await Data("ActivityLog/list");
        // The second generate call must report Already, and .n matches the escaped newline left in
        // the JSON text.
        Assert.Matches($"from_date:{DateTime.Today.AddDays(-1):s}.*TOTAL,0,,0.*Already.*TOTAL,0,,0.*,9,50.0,LKR,0.0,0.0.nTOTAL,2,,1050.0.*view activity logs", await Data(gen) + await Data(gen)
            + await Data("Report/get-settlement-report") + await Data("Report/generate-instant-settlement-report") + await Data("Report/get-instant-settlement-report", new { from_date = DateTime.Today })
            + await Data("Report/get-activity-report", new { username = "maker" }));
        // Fails if user 2's row shows up; only one ] may follow 700.0, so bill must come from the
        // second history.
        Assert.Matches("^(?!.*user_id:2).*1000.0.*700.0[^]]*][^]]*bill", await Data("Mobile/history/ceft", null, ann) + await Data("Mobile/history/other", null, ann));
    }
}
