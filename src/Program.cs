/*
 * Builds the web host. It registers controllers, Swagger, one shared Log and the APay services,
 * then sets the middleware order: CORS, custom exception handling, custom JWT with the configured
 * secret key, APay, then static files. It starts the timers, exposes Swagger only in Development,
 * maps the controllers and runs.
 */
using ApplicationCore.Common.Extensions;
using ApplicationCore.Persistence;

using Logger_.NET_;
using APay;

internal class Program
{
    private static void Main(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);

        builder.Services.AddControllers();
        
        builder.Services.AddEndpointsApiExplorer();
        builder.Services.AddSwaggerGen();
        
        // Log files go under a Logs folder in the process working directory, which may not be the
        // app folder.
        var logger = new Log
        {
            Product = builder.Configuration["Product"],
            AppVersion = builder.Configuration["Version"],
            Vendor = builder.Configuration["Vendor"],
            LogPath = Environment.CurrentDirectory + "/Logs/",
        };

        builder.Services.AddSingleton(logger);
        builder.Services.AddAPayServices(builder.Configuration);

        var app = builder.Build();

        app.UseCors(x => x.AllowAnyOrigin().AllowAnyMethod().AllowAnyHeader());

        app.UseCustomException();

        app.UseCustomJwt(builder.Configuration["SecretKey"]);

        app.UseAPay();

        app.UseStaticFiles();

        app.InitializeTimers();

        if (app.Environment.IsDevelopment())
        {
            app.UseSwagger();
            app.UseSwaggerUI();
        }

        app.MapControllers();

        app.Run();
    }
}
