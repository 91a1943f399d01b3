namespace Hosts;

// Stand-in for Thyaga: gift vouchers; each order of a known one gets a new voucher code.
public static class Thyaga
{
    public record Order(string product_code);

    public static void MapThyaga(this WebApplication app)
    {
        var products = new[] { 1000m, 2500m, 5000m }.Select(price => new { code = $"TV{price:0}", name = $"Gift voucher {price:N0}", price }).ToList();
        app.MapPost("/thyaga/products", () => products);
        app.MapPost("/thyaga/product", (Order o) => products.FirstOrDefault(p => p.code == o.product_code) is { } p ? Results.Ok(p) : Results.NotFound());
        app.MapPost("/thyaga/orders/{reference}", (string reference, Order o) => products.Any(p => p.code == o.product_code)
            ? Results.Ok(new { reference, voucher_code = $"{o.product_code}-{Random.Shared.Next()}" })
            : Results.NotFound());
    }
}
