/*
 * Checks back-office sign-in, token refresh, the Swagger document and error handling against the
 * shared ApiFactory, and reads the API's daily log files to see what a request wrote.
 */
using System.Net.Http.Json;
using ApplicationCore.Common;
using ApplicationCore.Common.Utils;
using APay.Requests.Backend;
using APay.Services.Backend;
using Logger_.NET_;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace API.Tests;

public class AuthTests(ApiFactory _api) : IClassFixture<ApiFactory>
{
    [Fact]
    public async Task SeededUserSignsInAndOnlyTheUsernameIsLogged()
    {
        // The checker account is seeded; its role and permission list come back under data.
        var (status, body) = await _api.Post("/api/Auth", new { Username = "checker", password = "Checker@123" });

        Assert.Equal(200, status);
        var data = body.GetProperty("data");
        Assert.Equal("Administrator", data.GetProperty("role").GetString());
        Assert.Contains("kyc", data.GetProperty("permissions").EnumerateArray().Select(x => x.GetString()));
        // Every log file under the Log's path is joined together, so entries from other tests of
        // this class may be there too; the asserts look for this request's end marker and the
        // username-only JSON, and check that the password is absent.
        var log = string.Concat(Directory.GetFiles(_api.Services.GetRequiredService<Log>().LogPath).Select(File.ReadAllText));
        Assert.Contains("==== Backend Authenticate END ====", log);
        Assert.Contains("{\"Username\":\"checker\"}", log);
        Assert.DoesNotContain("Checker@123", log);
    }

    [Theory]
    [InlineData("maker", "wrong")]
    [InlineData("nobody", "Maker@123")]
    public async Task WrongPasswordOrUnknownUserIs401(string username, string password)
    {
        var (status, _) = await _api.Post("/api/Auth", new { Username = username, password });
        Assert.Equal(401, status);
    }

    [Fact]
    public async Task TokenRefreshesOnlyForABackOfficeToken()
    {
        var token = await _api.BackendToken();
        var (status, body) = await _api.Post("/api/Auth/token", new { }, token);
        Assert.Equal(200, status);
        Assert.Equal("maker", body.GetProperty("data").GetProperty("username").GetString());

        var secret = _api.Services.GetRequiredService<IConfiguration>()["SecretKey"];
        var appToken = SupportUtils.CreateToken(new Auth { id = 1, Username = "maker", type = Auth.MOBILE }, secret);
        // Four tokens must all fail: no header at all, a signed token with one extra character, a
        // valid token of the app (MOBILE) type, and a BACKEND token signed with a different
        // secret.
        foreach (var bad in new[] { null, token + "x", appToken, SupportUtils.CreateToken(new Auth { id = 1, Username = "maker", type = Auth.BACKEND }, "another-secret-that-is-long-enough-0123456789") })
        {
            Assert.Equal(401, (await _api.Post("/api/Auth/token", new { }, bad)).Status);
        }
    }

    [Fact]
    public async Task SwaggerListsEveryController()
    {
        var json = await _api.CreateClient().GetStringAsync("/swagger/v1/swagger.json");
        // Each route is matched with its surrounding quotes, so /api/Auth matches only that exact
        // path key and not /api/Auth/token.
        foreach (var route in new[] { "/api/Auth", "/api/Mobile/user/login", "/api/Transaction/paymentCallback3DS", "/Test/test", "/api/Report/get-activity-report" })
        {
            Assert.Contains($"\"{route}\"", json);
        }
    }

    [Fact]
    public async Task ServiceExceptionBecomesA500AndIsLogged()
    {
        // Only the IAuthService registration changes; the thrown exception must come back as a 500
        // with code E_5000, and its message must reach the log.
        var client = _api.CreateClient(s => s.AddScoped<IAuthService, FailingAuthService>());

        var response = await client.PostAsJsonAsync("/api/Auth", new { Username = "maker", password = "x" });

        Assert.Equal(500, (int)response.StatusCode);
        Assert.Equal("E_5000", (await response.Content.ReadFromJsonAsync<BaseResponse>()).Code);
        var log = string.Concat(Directory.GetFiles(_api.Services.GetRequiredService<Log>().LogPath).Select(File.ReadAllText));
        Assert.Contains("ERROR", log);
        Assert.Contains("database is down", log);
    }

    /// <summary>
    /// Both members throw, so either Auth endpoint fails inside the service.
    /// </summary>
    private class FailingAuthService : IAuthService
    {
        public Task<BaseResponse> Authenticate(AuthenticateRequest request) => throw new InvalidOperationException("database is down");
        public Task<BaseResponse> RefreshJwtToken(BaseRequest request) => throw new InvalidOperationException("database is down");
    }
}
