/*
 * Drives the voucher and e-channelling mobile flows end to end with an app user's card, checking
 * status codes and selected fields of each response's data. Ok posts and asserts the status, V
 * reads a field as text, and Card registers a card and returns its id, which the later payment
 * calls need.
 */
using System.Text.Json;
using Xunit;

namespace API.Tests;

public class ThyagaEChannellingTests(ApiFactory _api) : IClassFixture<ApiFactory>
{
    /// <summary>
    /// Status defaults to 200, and callers test failures by passing the code they expect.
    /// </summary>
    private async Task<JsonElement> Ok(string route, object body, string token, int status = 200)
    {
        var (code, answer) = await _api.Post("/api/" + route, body, token);
        Assert.Equal(status, code);
        return answer.GetProperty("data");
    }

    private static string V(JsonElement e, string name) => e.GetProperty(name).ToString();

    private async Task<string> Card(string token) => V((await _api.AddCard(token)).Body.GetProperty("data"), "id");

    [Fact]
    public async Task VoucherIsPaidByToken()
    {
        var (t, app) = ("Mobile/thyaga/", _api.AppUserToken("buyer"));
        var card = await Card(app);
        await Ok(t + "products", new { }, app);
        await Ok(t + "getApproximates", new { provider_id = 1, currency = "AUD", amount = 9 }, app);
        var order = await Ok(t + "order", new { card_id = card, currency = "AUD", product_code = "TV2500" }, app);
        // The order data is sent back unchanged as the body of the status request.
        Assert.StartsWith("TV2500-", V(await Ok(t + "getFinalStatus", order, app), "host_reference"));
        // Expects 422 for an unknown product code sent without a card.
        await Ok(t + "3ds-payment", new { product_code = "X" }, app, 422);
        await Ok("Transaction/thyagaTransactions", new { }, await _api.BackendToken());
    }

    [Fact]
    public async Task AppointmentIsPaidOnThe3DSPage()
    {
        var (e, app) = ("Mobile/echannelling/", _api.AppUserToken("kin"));
        var card = await Card(app);
        await Ok(e + "initialData", new { }, app);
        await Ok(e + "doctorList", new { name = "Per" }, app);
        await Ok(e + "sessionList", new { doctor_id = 1 }, app);
        await Ok(e + "appointmentData", new { session_id = 1 }, app);
        await Ok(e + "approximate", new { provider_id = 1, currency = "AUD", session_id = 1 }, app);
        var id = V(await Ok(e + "patient/save", new { name = "Ann" }, app), "id");
        await Ok(e + "patient/edit", new { id, name = "Bo" }, app);
        Assert.Equal("Bo", V((await Ok(e + "patient/list", new { }, app))[0], "name"));
        var page = await Ok(e + "3ds-payment", new { card_id = card, currency = "AUD", session_id = 1, patient_id = id }, app);
        // Posts straight to the returned page url, outside the factory's client, to approve the
        // 3DS step before the status is read; this response is not checked.
        await new HttpClient().PostAsync(V(page, "url") + "/complete?result=approve", null);
        Assert.Equal("1", V(await Ok(e + "getFinalStatus", page, app), "host_reference"));
        await Ok("Transaction/echannellingTransactions", new { }, await _api.BackendToken());
        var full = new { card_id = card, currency = "AUD", session_id = 2, patient_id = id };
        // Another user booking this patient gets 404; the owner then succeeds, and repeating the
        // identical booking gets 422.
        await Ok(e + "book", full, _api.AppUserToken("other"), 404);
        await Ok(e + "book", full, app);
        await Ok(e + "book", full, app, 422);
        await Ok(e + "patient/delete", new { id }, app);
    }
}
