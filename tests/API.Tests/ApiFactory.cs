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

namespace API.Tests
{
    // The API on a loopback port and a temporary SQLite file, shared by the tests of one class;
    // the stand-in hosts run once for the whole test run.
    public class ApiFactory : IDisposable
    {
        public static readonly string StubUrl = StartStubs();
        public readonly string Folder = Directory.CreateTempSubdirectory("apay-").FullName;
        private readonly WebApplicationFactory<Program> _factory;

        public ApiFactory()
        {
            var port = FreePort();
            _factory = new WebApplicationFactory<Program>().WithWebHostBuilder(builder =>
            {
                foreach (var host in new[] { "Sms", "Ipg", "Ceft", "Biller", "Thyaga", "EChannelling", "Push" })
                {
                    builder.UseSetting($"Hosts:{host}", $"{StubUrl}/{host.ToLower()}");
                }
                builder.UseSetting("PublicUrl", $"http://127.0.0.1:{port}/");
                builder.UseSetting("ConnectionStrings:APay", $"Data Source={Folder}/apay.db;Pooling=false");
                builder.UseSetting("UploadPath", $"{Folder}/uploads");
                builder.UseSetting("Smtp:PickupDirectory", $"{Folder}/mail");
            });
            _factory.UseKestrel(port);
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static string StartStubs()
        {
            var url = $"http://127.0.0.1:{FreePort()}";
            StubHosts.Build(new[] { "--urls", url }).StartAsync().Wait();
            return url;
        }

        public async Task<JsonElement> GetStub(string path)
        {
            return JsonDocument.Parse(await new HttpClient().GetStringAsync(StubUrl + path)).RootElement;
        }

        public IServiceProvider Services => _factory.Services;

        public HttpClient CreateClient(Action<IServiceCollection> replace = null)
        {
            return replace == null ? _factory.CreateClient() : _factory.WithWebHostBuilder(b => b.ConfigureTestServices(replace)).CreateClient();
        }

        public async Task<(int Status, JsonElement Body)> Post(string url, object body, string token = null)
        {
            var client = CreateClient();
            client.DefaultRequestHeaders.Authorization = token == null ? null : new AuthenticationHeaderValue("Bearer", token);
            var response = await client.PostAsJsonAsync(url, body);
            var text = await response.Content.ReadAsStringAsync();
            return ((int)response.StatusCode, text.Length == 0 ? default : JsonDocument.Parse(text).RootElement);
        }

        public async Task<string> BackendToken(string username = "maker", string password = "Maker@123")
        {
            var (_, body) = await Post("/api/Auth", new { Username = username, password });
            return body.GetProperty("data").GetProperty("token").GetString();
        }

        public void Dispose()
        {
            _factory.Dispose();
        }
    }
}
