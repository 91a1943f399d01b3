/*
 * Cards, add-card sessions and payments live only in memory. A token comes from posting the
 * add-card form, which checks the Luhn sum, uses up the session and forwards the card to its
 * callback URL, relaying that URL's answer. A charge or 3DS payment with an unknown token, a
 * declining card or a non-positive amount is stored as DECLINED and answered with 402. A void
 * needs an approved, unrefunded payment made today. Refunds may be partial, but their total never
 * exceeds the amount.
 */
using System.Collections.Concurrent;
using System.Text;
using System.Text.Json;

namespace Hosts;

// Stand-in for the card gateway: tokenises cards through an add-card page, charges tokens, runs a 3DS page that
// reports to the merchant's return URL, and voids or refunds payments. Card numbers ending in
// 0002 are declined, as a test card would be.
public static class Ipg
{
    public record Card(string token, string masked_number, string expiry, bool declines);

    public record Charge(string token, decimal amount, string currency, string reference, string return_url);

    public record Refund(string id, decimal amount);

    public class Payment
    {
        public string id { get; set; }
        public string token { get; set; }
        public decimal amount { get; set; }
        public string currency { get; set; }
        public string reference { get; set; }
        public string status { get; set; }
        public decimal refunded { get; set; }
        public DateTime created_at { get; set; } = DateTime.Now;
        [System.Text.Json.Serialization.JsonIgnore]
        public string return_url { get; set; }
    }

    public static void MapIpg(this WebApplication app)
    {
        var cards = new ConcurrentDictionary<string, Card>();
        var sessions = new ConcurrentDictionary<string, string>();
        var payments = new ConcurrentDictionary<string, Payment>();
        var http = new HttpClient();
        string Base(HttpContext context) => $"{context.Request.Scheme}://{context.Request.Host}/ipg";
        string NewId(string prefix) => prefix + Guid.NewGuid().ToString("N")[..12];

        app.MapPost("/ipg/cards/session", (JsonElement body, HttpContext context) =>
        {
            var id = NewId("ses_");
            sessions[id] = body.GetProperty("callback_url").GetString();
            return Results.Ok(new { id, url = $"{Base(context)}/cards/session/{id}" });
        });
        app.MapGet("/ipg/cards/session/{id}", (string id) => sessions.ContainsKey(id)
            ? Results.Content($"<form method='post' action='{id}/complete'>Card number <input name='card_number'> Expiry (MM/YY) <input name='expiry'> <button>Add card</button></form>", "text/html")
            : Results.NotFound());
        app.MapPost("/ipg/cards/session/{id}/complete", async (string id, HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            var number = form["card_number"].ToString().Replace(" ", "");
            if (!sessions.TryRemove(id, out var callback))
            {
                return Results.NotFound(new { error = "unknown or used session" });
            }
            if (!Luhn(number))
            {
                return Results.BadRequest(new { error = "invalid card number" });
            }
            var card = new Card(NewId("tok_"), $"{number[..6]}******{number[^4..]}", form["expiry"], number.EndsWith("0002"));
            cards[card.token] = card;
            var answer = await http.PostAsJsonAsync(callback, new { session = id, card.token, card.masked_number, card.expiry, status = "SUCCESS" });
            return Results.Content(await answer.Content.ReadAsStringAsync(), "application/json", null, (int)answer.StatusCode);
        });

        app.MapPost("/ipg/charge", (Charge charge) =>
        {
            var payment = Pay(charge, "APPROVED");
            return payment.status == "APPROVED" ? Results.Ok(payment) : Results.Json(payment, statusCode: 402);
        });
        app.MapPost("/ipg/3ds", (Charge charge, HttpContext context) =>
        {
            var payment = Pay(charge, "PENDING");
            return payment.status == "PENDING" ? Results.Ok(new { payment.id, url = $"{Base(context)}/3ds/{payment.id}" }) : Results.Json(payment, statusCode: 402);
        });
        app.MapGet("/ipg/3ds/{id}", (string id) => payments.TryGetValue(id, out var p) && p.status == "PENDING"
            ? Results.Content($"<p>Pay {p.amount} {p.currency} for {p.reference}</p><form method='post' action='{id}/complete?result=approve'><button>Authenticate</button></form><form method='post' action='{id}/complete?result=cancel'><button>Cancel</button></form>", "text/html")
            : Results.NotFound());
        // Ends the 3DS step and reports it, base64 JSON, to the merchant's return URL.
        app.MapPost("/ipg/3ds/{id}/complete", async (string id, string result) =>
        {
            if (!payments.TryGetValue(id, out var payment) || payment.status != "PENDING")
            {
                return Results.NotFound(new { error = "no pending 3DS payment" });
            }
            payment.status = result == "approve" ? "APPROVED" : "DECLINED";
            var report = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(new { payment.id, payment.reference, payment.status })));
            var answer = await http.PostAsync(payment.return_url, new StringContent(report));
            return Results.Content(await answer.Content.ReadAsStringAsync(), "application/json", null, (int)answer.StatusCode);
        });
        app.MapGet("/ipg/payments/{id}", (string id) => payments.TryGetValue(id, out var p) ? Results.Ok(p) : Results.NotFound());

        app.MapPost("/ipg/void", (Refund request) =>
        {
            if (!payments.TryGetValue(request.id, out var p) || p.status != "APPROVED" || p.refunded > 0 || p.created_at.Date != DateTime.Today)
            {
                return Results.UnprocessableEntity(new { error = "only an approved payment of today can be voided" });
            }
            p.status = "VOIDED";
            return Results.Ok(p);
        });
        app.MapPost("/ipg/refund", (Refund request) =>
        {
            if (!payments.TryGetValue(request.id, out var p) || p.status != "APPROVED" || request.amount <= 0 || p.refunded + request.amount > p.amount)
            {
                return Results.UnprocessableEntity(new { error = "nothing to refund for this amount" });
            }
            p.refunded += request.amount;
            return Results.Ok(p);
        });

        Payment Pay(Charge charge, string status)
        {
            var known = cards.TryGetValue(charge.token ?? "", out var card);
            var payment = new Payment
            {
                id = NewId("pay_"),
                token = charge.token,
                amount = charge.amount,
                currency = charge.currency,
                reference = charge.reference,
                return_url = charge.return_url,
                status = known && !card.declines && charge.amount > 0 ? status : "DECLINED"
            };
            payments[payment.id] = payment;
            return payment;
        }
    }

    private static bool Luhn(string number)
    {
        if (number.Length < 12 || !number.All(char.IsDigit))
        {
            return false;
        }
        var sum = number.Reverse().Select((c, i) => (c - '0') * (i % 2 == 1 ? 2 : 1)).Sum(d => d > 9 ? d - 9 : d);
        return sum % 10 == 0;
    }
}
