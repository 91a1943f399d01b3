/*
 * Wires APay into the host and prepares it at start. AddAPayServices registers the SQLite context,
 * HTTP clients and the scoped helpers before the app is built. UseAPay creates and seeds the
 * database once. InitializeTimers starts the periodic settlement report. The last two work on the
 * built WebApplication, and each resolves scoped services from a scope of its own.
 */
using System.Text.Json.Nodes;

namespace APay;

/// <summary>
/// Activity types that MakerChecker and AppUserService write with each activity log entry.
/// </summary>
public static class ActivityTypes
{
    public const string VIEW = "VIEW";
    public const string CREATE = "CREATE";
    public const string EDIT = "EDIT";
    public const string APPROVE = "APPROVE";
}

public static class APayExtensions
{
    public static IServiceCollection AddAPayServices(this IServiceCollection services, IConfiguration configuration)
    {
        services.AddDbContext<APayContext>(options => options.UseSqlite(configuration.GetConnectionString("APay")));
        services.AddHttpClient();
        services.AddScoped<MakerChecker>();
        services.AddScoped<HostClient>();
        services.AddScoped<Messenger>();
        // Every class with an interface named I<class> is a service.
        foreach (var type in typeof(APayExtensions).Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract))
        {
            // GetInterface matches only interfaces the class implements, so BranchService is
            // registered as IBranchService; a class whose interface has another name is not
            // registered.
            var contract = type.GetInterface("I" + type.Name);
            if (contract != null)
            {
                services.AddScoped(contract, type);
            }
        }
        return services;
    }

    // Creates the database and, when it is new, fills it from Data/seed.json.
    public static WebApplication UseAPay(this WebApplication app)
    {
        using var scope = app.Services.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<APayContext>();
        if (db.Database.EnsureCreated())
        {
            var seed = JsonNode.Parse(File.ReadAllText(Path.Combine(app.Environment.ContentRootPath, "Data", "seed.json"))).AsObject();
            foreach (var (name, rows) in seed)
            {
                // Each seed key must be exactly one entity's class name, e.g. "Bank" is read as
                // List<Bank>; Single throws when no entity or more than one matches.
                var type = db.Model.GetEntityTypes().Single(e => e.ClrType.Name == name).ClrType;
                db.AddRange((IEnumerable<object>)rows.Deserialize(typeof(List<>).MakeGenericType(type)));
            }
            db.SaveChanges();
        }
        return app;
    }

    // Each tick asks for yesterday's settlement; the service makes it once.
    public static WebApplication InitializeTimers(this WebApplication app)
    {
        var every = TimeSpan.Parse(app.Configuration["SettlementInterval"]);
        // Due time and period are both the interval, so the first report runs one interval after
        // start. Each tick opens a fresh scope and so gets its own context.
        var timer = new Timer(state => _ = Task.Run(async () =>
        {
            using var scope = app.Services.CreateScope();
            await scope.ServiceProvider.GetRequiredService<Services.Backend.IReportService>().GenerateCEFTSettlementReport(new());
        }), null, every, every);
        app.Lifetime.ApplicationStopping.Register(timer.Dispose);
        return app;
    }
}
