/*
 * Pays bills from a new user's wallet and card, and checks that saved billers belong to their
 * owner. xUnit builds a new class instance for each test, so _t, the token B sends, holds for one
 * test only.
 */
using System.Text.Json;
using Xunit;

namespace API.Tests;

public class BillTests(ApiFactory _api) : IClassFixture<ApiFactory>
{
    private string _t;

    private async Task<JsonElement> B(string route, object body, int status = 200)
    {
        var (code, answer) = await _api.Post("/api/Mobile/bill/" + route, body, _t);
        Assert.Equal(status, code);
        return answer.GetProperty("data");
    }

    [Fact]
    public async Task BillsArePaidFromTheWallet()
    {
        _t = _api.AppUserToken("payer");
        // One anonymous object is the body of every bill call, and `with` makes variants that
        // change a single field.
        var pay = new { card_id = (await _api.AddCard(_t)).Body.GetProperty("data").GetProperty("id"), provider_id = 1, currency = "AUD", biller_code = "PWR", account_no = "1234567894", amount = 3394 };
        Assert.Contains("Water", $"{await B("categories", pay)}");
        Assert.Contains("WTR", $"{await B("billers", new { category = "Water" })}");
        Assert.Contains("3394", $"{await B("validateAccount", pay)}");
        Assert.Contains("17.62", $"{await B("getApproximates", pay)}");
        Assert.Contains("COMPLETED", $"{await B("payment", pay)}");
        // The wallet balance is pinned here; the 300000 payment below is larger than 246606, which
        // is why it is refused with a wallet error.
        Assert.Contains("246606", $"{await B("walletBalance", pay)}");
        var page = await B("3ds-payment", pay);
        await new HttpClient().PostAsync(page.GetProperty("url") + "/complete?result=approve", null);
        Assert.Contains("COMPLETED", $"{await B("getFinalStatus", page)}");
        // This account number is refused with 422, while the one ending in 4 passes validation.
        await B("payment", pay with { account_no = "1234567890" }, 422);
        Assert.Contains("wallet", $"{await B("payment", pay with { amount = 300000 }, 422)}");
        // Exactly two completed bill transactions are expected: the wallet payment and the
        // approved 3DS payment.
        Assert.Equal(2, (await _api.Post("/api/Transaction/billTransactions", new { status = "COMPLETED" }, await _api.BackendToken())).Body.GetProperty("data").GetArrayLength());
    }

    [Fact]
    public async Task SavedBillersAreTheUsersOwn()
    {
        var t = _t = _api.AppUserToken("saver");
        var id = (await B("saveBiller", new { biller_code = "PWR" })).GetProperty("id");
        var edit = new { id, nickname = "Flat" };
        await B("updateSavedBiller", edit);
        Assert.Contains("Flat", $"{await B("savedBillerList", edit)}");
        _t = _api.AppUserToken("other");
        // Another user's token cannot update the saved biller and gets 404.
        await B("updateSavedBiller", edit, 404);
        _t = t;
        await B("deleteSavedBiller", edit);
        Assert.Equal("[]", $"{await B("savedBillerList", edit)}");
    }
}
