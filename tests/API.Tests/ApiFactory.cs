using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;

namespace API.Tests
{
    // The API on a temporary SQLite file, shared by the tests of one class.
    public class ApiFactory : IDisposable
    {
        public readonly string Folder = Directory.CreateTempSubdirectory("apay-").FullName;
        private readonly WebApplicationFactory<Program> _factory;

        public ApiFactory()
        {
            _factory = new WebApplicationFactory<Program>().WithWebHostBuilder(builder =>
            {
                builder.UseSetting("ConnectionStrings:APay", $"Data Source={Folder}/apay.db;Pooling=false");
                builder.UseSetting("UploadPath", $"{Folder}/uploads");
                builder.UseSetting("Smtp:PickupDirectory", $"{Folder}/mail");
            });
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
