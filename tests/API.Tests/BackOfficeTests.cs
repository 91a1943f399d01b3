/*
 * Drives the maker-checker flow of the back office: a row the maker creates or edits reaches the
 * app only after the checker approves it, and the app lists only approved, enabled rows.
 */
using System.Text.Json;
using Xunit;

namespace API.Tests;

public class BackOfficeTests(ApiFactory _api) : IClassFixture<ApiFactory>
{
    private async Task<JsonElement> Call(string url, object body = null, int status = 200)
    {
        // Routes starting with M are app routes and get a new approved app user on every call; all
        // other routes sign in as maker. A null body is sent as an empty object.
        var (code, json) = await _api.Post("/api/" + url, body ?? new { }, url[0] == 'M' ? _api.AppUserToken($"{Guid.NewGuid()}") : await _api.BackendToken());
        Assert.Equal(status, code);
        return json;
    }

    private async Task<long> Approved(string area, object body, string action = "create")
    {
        var id = (await Call(area + action, body)).GetProperty("data").GetProperty("id").GetInt64();
        var approval = new { id, approve = true };
        // The maker approving its own change must get 403 before the checker's approval succeeds.
        await Call(area + "approve", approval, 403);
        Assert.Equal(200, (await _api.Post($"/api/{area}approve", approval, await _api.BackendToken("checker", "Checker@123"))).Status);
        return id;
    }

    [Fact]
    public async Task AppSeesOnlyApprovedRows()
    {
        foreach (var (area, body) in new (string, object)[] { ("Bank/", new { }), ("Branch/", new { bank_id = 1, branch_name = "Kandy" }), ("Role/", new { permissions = "kyc" }) })
        {
            var id = await Approved(area, body);
            // The row read back for editing is sent unchanged as the edit, which then also needs
            // approval.
            await Approved(area, (await Call(area + "get-for-edit", new { id })).GetProperty("data"), "edit");
            await Call(area + "list");
        }
        await Call("Bank/create", new { bank_name = "New" });
        await Approved("Branch/", new { bank_id = 1, branch_name = "Shut", disabled = true });
        // The lookahead at the start fails if Shut or New appears anywhere, so the list must show
        // Kandy but neither the unapproved bank nor the disabled branch.
        Assert.Matches("^(?!.*(Shut|New)).*Kandy", $"{await Call("Mobile/bank/list")}");
        await Approved("IPGProvider/currency/", new { provider_id = 1, currency_code = "AED", rate = 80 }, "save");
        await Call("IPGProvider/currency/list", new { provider_id = 1 });
        async Task<string> App() => $"{await Call("Mobile/currencies")}{await Call("Mobile/ipg/providers")}";
        Assert.Matches("AED.*Card", await App());
        await Approved("IPGProvider/", new { id = 1, disabled = true }, "disable");
        // Disabling provider 1 must remove both AED and Card from the app's two answers.
        Assert.DoesNotMatch("AED|Card", await App());
        await Call("IPGProvider/list");
        await Call("Role/initial-create-data");
        await Call("Role/create", new { permissions = "root" }, 422);
        await Call("Branch/create", null, 404);
        await Call("IPGProvider/currency/save", new { rate = 1 }, 422);
        await Call("AppVersion/create", new { version = "beta" }, 400);
        await Approved("AppVersion/", new { version = "1.5", force_update = true });
        await Approved("AppVersion/", new { version = "2.0" });
        await Call("AppVersion/list");
        // With 1.5 marked force_update and 2.0 the latest: 1.0 is below the forced version, so it
        // must update; 1.5 may update; 2.0 needs neither.
        foreach (var (version, must_update, may_update) in new[] { ("1.0", true, true), ("1.5", false, true), ("2.0", false, false) })
        {
            Assert.Contains(JsonSerializer.Serialize(new { latest = "2.0", must_update, may_update }), $"{await Call("Mobile/version", new { version })}");
        }
    }

    [Fact]
    public async Task RejectedEditLeavesTheApprovedValues()
    {
        var id = await Approved("Bank/", new { bank_name = "Ceylon" });
        await Call("Bank/edit", new { id, bank_name = "Renamed" });
        Assert.Contains("REJECTED", $"{(await _api.Post("/api/Bank/approve", new { id, approve = false }, await _api.BackendToken("checker", "Checker@123"))).Body}");
        Assert.Matches("^(?!.*Renamed).*Ceylon", $"{await Call("Mobile/bank/list")}");
    }
}
