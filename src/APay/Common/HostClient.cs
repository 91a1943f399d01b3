using System.Net.Http.Json;
using Logger_.NET_;

namespace APay.Common;

// Calls the outside systems at their Hosts:* base URLs and logs each answer.
public class HostClient(IHttpClientFactory http, IConfiguration _configuration, Log _log)
{
    private readonly HttpClient _http = http.CreateClient();

    // The host's JSON answer, or null when it refused or could not be reached.
    public async Task<JsonElement?> Post(string host, string path, object body) => await Call(host, path, () => _http.PostAsJsonAsync(Url(host, path), body));

    public async Task<JsonElement?> Get(string host, string path) => await Call(host, path, () => _http.GetAsync(Url(host, path)));

    private string Url(string host, string path) => $"{_configuration[$"Hosts:{host}"]}/{path}";

    private async Task<JsonElement?> Call(string host, string path, Func<Task<HttpResponseMessage>> call)
    {
        try
        {
            var response = await call();
            var text = await response.Content.ReadAsStringAsync();
            _log.Info($"{host} {path} {(int)response.StatusCode}", text);
            return response.IsSuccessStatusCode ? JsonDocument.Parse(text).RootElement : null;
        }
        catch (HttpRequestException ex)
        {
            _log.Error($"{host} {path}", ex);
            return null;
        }
    }
}
