namespace Hosts;

// Stand-in for the biller aggregator: billers by category, account checks (ten digits, a multiple of 7; the amount
// due comes from the number) and bill payments from APay's prepaid wallet, which each lowers.
public static class Biller
{
    public record Bill(string biller_code, string account_no, decimal amount);

    public static void MapBiller(this WebApplication app)
    {
        var billers = new[] { new { code = "PWR", name = "City Power", category = "Electricity" }, new { code = "WTR", name = "City Water", category = "Water" }, new { code = "MOB", name = "Island Mobile", category = "Phone" } };
        var wallet = 250000m;
        var paid = 0;
        bool Valid(Bill b) => billers.Any(x => x.code == b.biller_code) && b.account_no?.Length == 10 && ulong.TryParse(b.account_no, out var n) && n % 7 == 0;
        IResult Refuse(string error) => Results.UnprocessableEntity(new { error });

        app.MapGet("/biller/categories", () => billers.Select(b => b.category).Distinct());
        app.MapGet("/biller/billers", (string category) => billers.Where(b => b.category == category));
        app.MapGet("/biller/wallet", () => new { balance = wallet });
        app.MapPost("/biller/validate", (Bill b) => Valid(b) ? Results.Ok(new { name = $"Holder {b.account_no[^4..]}", amount_due = long.Parse(b.account_no) % 5000 + 500m }) : Refuse("invalid account"));
        app.MapPost("/biller/pay", (Bill b) => !Valid(b) || b.amount <= 0 || b.amount > wallet
            ? Refuse("invalid account or amount")
            : Results.Ok(new { reference = $"BP{++paid}", balance = wallet -= b.amount }));
    }
}
