using System.Text.Json.Serialization;

namespace ApplicationCore.Common;

public class Auth
{
    public const string BACKEND = "backend";
    public const string MOBILE = "mobile";

    public long id { get; set; }
    public string Username { get; set; }
    public string type { get; set; }
}

public class BaseRequest
{
    // Set from the caller's token by the authorize attributes, never from the body.
    [JsonIgnore]
    public Auth Auth { get; set; }
}
