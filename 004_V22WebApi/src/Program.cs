/*
 * Builds and runs the web host. It configures Serilog from app configuration and registers CORS,
 * MVC with a global response filter, session and controllers, then assembles the request pipeline.
 * Middleware runs in the order it is added. Session comes first. AuthTokenMiddleware then rejects
 * requests without a valid token, except guest paths and OPTIONS. HTTPS redirection, CORS and
 * authorization follow before controllers are reached.
 */
using Serilog;
using Business.Facade;
using V6.WebApp.Handlers;

class Program
{
    static void Main(string[] args)
    {
        var MyAllowSpecificOrigins = "_MyAllowSubdomainPolicy";

        var builder = WebApplication.CreateBuilder(args);


        // Set before the host is built so every later Npgsql use in the process sees legacy
        // timestamp handling.
        AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);

        var logger = new LoggerConfiguration()
        .ReadFrom.Configuration(builder.Configuration)
        .Enrich.FromLogContext()
        .CreateLogger();

        // Removing the default providers leaves Serilog as the only logging provider; dispose
        // false leaves the logger's lifetime to this method.
        builder.Logging.ClearProviders();
        builder.Logging.AddSerilog(logger: logger, dispose: false);

        builder.Services.AddCors(options =>
        {
            options.AddPolicy(name: MyAllowSpecificOrigins,
                policy =>
                {
                    policy.WithOrigins(new string[]
                    {
                        "*",
                        "http://localhost:1000",
                        "http://localhost:4200",
                        "https://crm.customer.example",
                        "https://crm.v6.vendor.example"
                    })
                    .AllowAnyMethod()
                    .AllowAnyHeader()
                    .AllowCredentials();
                });
        }
        );

        builder.Services.AddControllersWithViews(options =>
        {
            options.Filters.Add<ResponseHandlerFilter>();
            options.OutputFormatters.Insert(0, new Microsoft.AspNetCore.Mvc.WebApiCompatShim.HttpResponseMessageOutputFormatter());
        }
        );

        builder.Services.AddMvc().AddSessionStateTempDataProvider();
        builder.Services.AddSession();
        builder.Services.AddControllers(options =>
        {
            options.SuppressImplicitRequiredAttributeForNonNullableReferenceTypes = true;
        });

        builder.Services.AddEndpointsApiExplorer();

        var app = builder.Build();
        app.UseSession();

        app.UseMiddleware<AuthTokenMiddleware>();

        app.UseHttpsRedirection();
        app.UseCors(MyAllowSpecificOrigins);

        app.UseAuthorization();

        app.MapControllers();

        app.Run();
    }
}
