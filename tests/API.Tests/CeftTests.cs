/*
 * Tests CEFT transfers from a card to a beneficiary account, paid by stored token or by 3DS, and
 * the back-office actions on a transfer the switch refused. User fills the shared fields _token,
 * _ben and _card, so it must run before P sends a default transfer.
 */
using System.Text.Json;
using ApplicationCore.Persistence;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace API.Tests;

public class CeftTests(ApiFactory _api) : IClassFixture<ApiFactory>
{
    private const string M = "Mobile/ceft/", T = "Transaction/ceft/", B = "Mobile/beneficiery/";
    private string _token;
    private JsonElement _ben, _card;

    // An id alone goes as { id }; no body is a transfer of 19550 LKR.
    private async Task<JsonElement> P(string route = M + "fundTransfer", object body = null, int status = 200)
    {
        // A JsonElement is treated as an id; a null body is the default transfer from the current
        // card to the current beneficiary.
        body = body is JsonElement id ? new { id } : body ?? new { card_id = _card, currency = "AUD", beneficiary_id = _ben, amount = 19550 };
        // Mobile and beneficiary routes start with M and use the user's token; Transaction routes
        // use the maker's token.
        var (code, json) = await _api.Post("/api/" + route, body, route[0] == 'M' ? _token : await _api.BackendToken());
        Assert.Equal(status, code);
        return json.GetProperty("data");
    }

    private static string S(JsonElement t) => t.GetProperty("status").GetString();

    // A new user with a card and a beneficiary at bank n (code); bank n + 1 is 7278.
    private async Task User(long n, string code, string number = "4111111111111111")
    {
        var db = _api.Services.CreateScope().ServiceProvider.GetRequiredService<APayContext>();
        // For n = 5 and code 9999 this adds banks and branches 5 (9999) and 6 (7278); callers use
        // values of n two apart so the ids never collide.
        db.AddRange(new[] { code, "7278" }.SelectMany((c, i) => new object[] { new Bank { id = n + i, bank_code = c, status = "APPROVED" }, new Branch { id = n + i, bank_id = n + i, status = "APPROVED" } }));
        db.SaveChanges();
        _token = _api.AppUserToken("u" + n);
        _ben = (await P(B + "save", new { bank_id = n, branch_id = n, account_no = "1002003004" })).GetProperty("id");
        _card = (await _api.AddCard(_token, number)).Body.GetProperty("data").GetProperty("id");
    }

    [Fact]
    public async Task UserPaysByTokenOr3DS()
    {
        await User(1, "7010");
        await P(M + "getApproximates", new { provider_id = 1, currency = "AUD", amount = 1 });
        // The transfer's host_reference is looked up on the CEFT stub, which must have received
        // the beneficiary's account number.
        Assert.Contains("\"1002003004\"", (await _api.GetStub("/ceft/transfers/" + (await P()).GetProperty("host_reference"))).ToString());
        var page = await P(M + "3dstransfer");
        await new HttpClient().PostAsync(page.GetProperty("url") + "/complete?result=approve", null);
        Assert.Equal("COMPLETED", S(await P(M + "getFinalStatus", page.GetProperty("id"))));
        await P(B + "edit", _ben, 422);
        await P(B + "delete", _ben);
        await P(B + "list");
        // A second user, with card 4000000000000002, whose default transfer is refused with 422.
        await User(3, "7010", "4000000000000002");
        await P(status: 422);
    }

    // The switch does not know bank 9999: transfers stay PAID.
    [Fact]
    public async Task RefusedTransferIsActedOnByItsStatus()
    {
        await User(5, "9999");
        var (a, b) = ((await P()).GetProperty("id"), (await P()).GetProperty("id"));
        await P(T + "hold", new { id = a, hold = true });
        // While the transfer is held, a manual transfer is refused; the next hold call sends only
        // the id.
        await P(T + "manualFundTransfer", a, 422);
        await P(T + "hold", a);
        var ben = (await P(B + "save", new { bank_id = 6, branch_id = 6, account_no = "2003004005" })).GetProperty("id");
        // Moving the transfer to a beneficiary at bank 6, whose code is 7278, completes it.
        Assert.Equal("COMPLETED", S(await P(M + "changeBeneficiary", new { id = a, beneficiary_id = ben })));
        await P(T + "refund", a, 422);
        await P(M + "requestRefund", b);
        await P(T + "void", b);
        Assert.Single((await P("Transaction/ceftTransactions", new { status = "VOIDED" })).EnumerateArray());
        Assert.Equal("VOIDED", S((await P("Transaction/get-ceftTransaction", b)).GetProperty("tran")));
    }
}
