using System.Collections.Concurrent;

namespace Hosts;

// Stand-in for the push gateway: takes messages for push tokens and lists each token's messages.
public static class Push
{
    public record Message(string push_token, string body);

    public static void MapPush(this WebApplication app)
    {
        var received = new ConcurrentQueue<Message>();
        app.MapPost("/push/send", (Message message) =>
        {
            received.Enqueue(message);
            return new { id = received.Count };
        });
        app.MapGet("/push/messages/{token}", (string token) => received.Where(x => x.push_token == token).Select(x => x.body));
    }
}
