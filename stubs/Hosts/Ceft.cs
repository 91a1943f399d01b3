/*
 * Accepted transfers live only in memory, so ids restart at T000000001 when the host restarts.
 */
using System.Collections.Concurrent;
using System.Text.RegularExpressions;

namespace Hosts;

// Stand-in for the CEFT switch: sends an LKR amount to an account at a member bank and answers with its reference.
public static class Ceft
{
    public record Transfer(string id, string reference, decimal amount, string bank_code, string branch_code, string account_no, string name);

    private static readonly string[] MemberBanks = { "7010", "7056", "7083", "7135", "7278" };

    public static void MapCeft(this WebApplication app)
    {
        var transfers = new ConcurrentDictionary<string, Transfer>();
        var next = 0L;
        app.MapPost("/ceft/transfers", (Transfer request) =>
        {
            if (!MemberBanks.Contains(request.bank_code) || !Regex.IsMatch(request.account_no ?? "", @"^\d{6,16}$"))
            {
                return Results.UnprocessableEntity(new { error = "unknown bank or bad account" });
            }
            var id = $"T{Interlocked.Increment(ref next):D9}";
            return Results.Ok(transfers[id] = request with { id = id });
        });
        app.MapGet("/ceft/transfers/{id}", (string id) => transfers.TryGetValue(id, out var t) ? Results.Ok(t) : Results.NotFound());
    }
}
