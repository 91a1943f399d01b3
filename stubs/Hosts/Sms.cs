using System.Collections.Concurrent;

namespace Hosts;

// Stand-in for the SMS gateway: accepts messages and lists them, so a person can read a code.
public static class Sms
{
    public record Message(string to, string text);

    public static void MapSms(this WebApplication app)
    {
        var sent = new ConcurrentQueue<object>();
        app.MapPost("/sms/send", (Message message) =>
        {
            if (string.IsNullOrWhiteSpace(message.to) || string.IsNullOrWhiteSpace(message.text))
            {
                return Results.BadRequest(new { error = "to and text are required" });
            }
            var id = sent.Count + 1;
            sent.Enqueue(new { id, message.to, message.text, sent_at = DateTime.Now });
            return Results.Ok(new { id, status = "SENT" });
        });
        app.MapGet("/sms/messages", () => sent.ToArray());
    }
}
