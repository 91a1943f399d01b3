/*
 * Runs the API in-process on a real loopback port, with its own SQLite file, upload folder and
 * mail pickup folder, and points every outward host setting at one set of stub hosts. xUnit gives
 * each test class one instance through IClassFixture, so a class's tests share its database and
 * log, while the static StubUrl is shared by all classes. Post sends JSON with an optional bearer
 * token, and BackendToken and AddCard are built on it. AppUserToken writes a user straight into
 * the database and signs its token with the app's own SecretKey.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Hosts;
using ApplicationCore.Common;
using ApplicationCore.Common.Utils;
using ApplicationCore.Persistence;
using Microsoft.Extensions.Configuration;

namespace API.Tests;

// The API on a loopback port and a temporary SQLite file, shared by the tests of one class;
// the stand-in hosts run once for the whole test run.
public class ApiFactory : IDisposable
{
    /// <summary>
    /// A static initializer runs once per type, so the stub hosts start before the first fixture
    /// and stay up for the whole run.
    /// </summary>
    public static readonly string StubUrl = StartStubs();

    /// <summary>
    /// Each fixture gets a fresh temporary folder, so one class's database, uploads and mail never
    /// mix with another's.
    /// </summary>
    public readonly string Folder = Directory.CreateTempSubdirectory("apay-").FullName;
    private readonly WebApplicationFactory<Program> _factory;

    public ApiFactory()
    {
        var port = FreePort();
        _factory = new WebApplicationFactory<Program>().WithWebHostBuilder(builder =>
        {
            // Each name maps to its lower-cased path under the stub URL; for example,
            // Hosts:EChannelling becomes {StubUrl}/echannelling.
            foreach (var host in new[] { "Sms", "Ipg", "Ceft", "Biller", "Thyaga", "EChannelling", "Push" })
            {
                builder.UseSetting($"Hosts:{host}", $"{StubUrl}/{host.ToLower()}");
            }
            builder.UseSetting("PublicUrl", $"http://127.0.0.1:{port}/");
            builder.UseSetting("ConnectionStrings:APay", $"Data Source={Folder}/apay.db;Pooling=false");
            builder.UseSetting("UploadPath", $"{Folder}/uploads");
            builder.UseSetting("Smtp:PickupDirectory", $"{Folder}/mail");
            builder.UseUrls($"http://127.0.0.1:{port}");
        });
        // UseKestrel makes the factory listen on the chosen port rather than only in memory, so
        // the stub gateway can call the API back, as AddCard needs.
        _factory.UseKestrel();
    }

    private static int FreePort()
    {
        // Port 0 lets the operating system pick a free port, and the listener is stopped at once
        // so the caller can bind that port itself.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    private static string StartStubs()
    {
        var url = $"http://127.0.0.1:{FreePort()}";
        // Wait blocks until the stub hosts have started, so StubUrl can be used as soon as it is
        // set.
        StubHosts.Build(new[] { "--urls", url }).StartAsync().Wait();
        return url;
    }

    public async Task<JsonElement> GetStub(string path) => JsonDocument.Parse(await new HttpClient().GetStringAsync(StubUrl + path)).RootElement;

    public IServiceProvider Services => _factory.Services;

    public HttpClient CreateClient(Action<IServiceCollection> replace = null)
    {
        // A replacement needs a derived factory that starts its own server, so that server gets a
        // fresh port instead of clashing with the shared one.
        return replace == null ? _factory.CreateClient() : _factory.WithWebHostBuilder(b => b.ConfigureTestServices(replace).UseUrls($"http://127.0.0.1:{FreePort()}")).CreateClient();
    }

    public async Task<(int Status, JsonElement Body)> Post(string url, object body, string token = null)
    {
        var client = CreateClient();
        client.DefaultRequestHeaders.Authorization = token == null ? null : new AuthenticationHeaderValue("Bearer", token);
        var response = await client.PostAsJsonAsync(url, body);
        var text = await response.Content.ReadAsStringAsync();
        // An empty response body gives a default JsonElement (ValueKind Undefined), and reading a
        // property from it throws.
        return ((int)response.StatusCode, text.Length == 0 ? default : JsonDocument.Parse(text).RootElement);
    }

    public async Task<string> BackendToken(string username = "maker", string password = "Maker@123")
    {
        var (_, body) = await Post("/api/Auth", new { Username = username, password });
        return body.GetProperty("data").GetProperty("token").GetString();
    }

    // An approved app user, straight in the database, and its app token.
    public string AppUserToken(string username)
    {
        using var scope = Services.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<APayContext>();
        // The user is stored as APPROVED with PIN 1234 hashed, so tests can sign it in at once;
        // the token is built directly, without the login endpoint.
        var user = db.AppUsers.Add(new AppUser { username = username, email = $"{username}@test.local", country = "AU", status = "APPROVED", pin = SupportUtils.Hash("1234") }).Entity;
        db.SaveChanges();
        var auth = new Auth { id = user.id, Username = username, type = Auth.MOBILE };
        return SupportUtils.CreateToken(auth, Services.GetRequiredService<IConfiguration>()["SecretKey"]);
    }

    // Adds a card as the app does: the add-card page on the gateway, whose webhook reaches the API.
    public async Task<(int Status, JsonElement Body)> AddCard(string token, string number = "4111111111111111")
    {
        var (_, payload) = await Post("/api/Mobile/ipg/addCardPayload", new { }, token);
        var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["card_number"] = number, ["expiry"] = "12/29" });
        // Posting the card form to the payload URL's /complete path makes the gateway call the
        // API's webhook; the status and body returned are the gateway page's reply.
        var response = await new HttpClient().PostAsync(payload.GetProperty("data").GetProperty("url").GetString() + "/complete", form);
        return ((int)response.StatusCode, JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement);
    }

    public void Dispose()
    {
        _factory.Dispose();
    }
}
