/*
 * Stand-in for the outside systems APay calls (SMS gateway, card gateway, CEFT switch, biller
 * aggregator, Thyaga, eChannelling, push gateway), each under its own path. State is kept in
 * memory; every answer is computed from the request and that state.
 */
namespace Hosts;

public static class StubHosts
{
    public static WebApplication Build(string[] args)
    {
        var app = WebApplication.CreateBuilder(args).Build();
        app.MapSms();
        app.MapIpg();
        app.MapBiller();
        app.MapThyaga();
        app.MapEChannelling();
        app.MapCeft();
        app.MapPush();
        return app;
    }
}

internal class Program
{
    private static void Main(string[] args)
    {
        StubHosts.Build(args).Run();
    }
}
