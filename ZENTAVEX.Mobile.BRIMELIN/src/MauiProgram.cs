using System.Reflection;
using CommunityToolkit.Maui;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Platform;
#if ANDROID
using ZENTAVEX.Mobile.BRIMELIN.Platforms.Android;
#endif
using ZENTAVEX.Mobile.BRIMELIN.Services;
using ZENTAVEX.Mobile.BRIMELIN.Services.Interfaces;
using ZENTAVEX.Mobile.Maui;
using ZENTAVEX.Mobile.Maui.Helpers;
using ZENTAVEX.Mobile.Maui.Models;
using ZENTAVEX.Mobile.Maui.Services;
using ZENTAVEX.Mobile.Maui.Services.ExceptionHandler;
using ZENTAVEX.Mobile.Maui.Services.Interfaces;
using ZENTAVEX.Providers.Logging.LanneNex.Extensions;
using ZENTAVEX.Providers.Logging.LanneNex.Mobile;
using ZENTAVEX.Providers.Logging.LanneNex.Mobile.Sinks;
using Serilog;
using Serilog.Extensions.Logging;

namespace ZENTAVEX.Mobile.BRIMELIN;
/// <summary>
/// Composition root for the app; the service provider built here is also exposed through
/// ServiceHelper for code that is not constructed by dependency injection.
/// </summary>
public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp
            .CreateBuilder()
            .UseMauiApp<App>()
            .UseMauiCommunityToolkit()
            .HandleCrashLog(HandleCrashLog)
            .ConfigureMauiHandlers(handlers => {
                // Every WebView gets the Android handler that exposes the print bridge to page
                // script.
#if ANDROID
                handlers.AddHandler<WebView, MyWebViewHandler>();
#endif
            });

        StartupExtensions.UseJsonSettings(builder, Assembly.GetExecutingAssembly());
        builder.Services.AddPages(Assembly.GetExecutingAssembly());
        AddServices(builder.Services);

        // Logging comes after the other services because it registers the REST service the API
        // sink sends through.
        AddLogging(builder);

        var app = builder.Build();
        // Must run before anything calls ServiceHelper.Resolve, including the crash handler, which
        // resolves its logger from here.
        ServiceHelper.Initialize(app.Services);
        return app;
    }

    static void AddServices(IServiceCollection services)
    {
        services.AddPromptService();
        services.AddSnackBarService();
        services.AddScoped<IFileService, FileService>();
    }

    private static void AddLogging(MauiAppBuilder builder)
    {
        AddRestService(builder.Services);

        var logger = ZENTAVEXLoggerConfiguration.GetLoggingConfiguration(builder.Configuration)
            .BaseConfiguration()
            .IncludeSessionId(builder)
            .WriteTo
            .ApiSink(
                new SinkOptions(builder.Configuration.GetSection("ZENTAVEXLogging")),
                ZENTAVEXLoggerConfiguration.EnricherKeys,
                "Log")
            .CreateLogger();

        builder.Logging.AddSerilog(logger);
    }

    static void AddRestService(IServiceCollection services)
    {
        // 300000 ms is a five-minute timeout for calls to the logging API.
        var restServiceOptions = new RestServiceOptions
        {
            TimeoutMilliseconds = 300000,
            BaseAddress = Constants.LoggingApiUrl
        };
        services.AddSingleton<ITokenlessRestService, TokenlessRestService>();
        services.AddSingleton(restServiceOptions);
    }

    /// <summary>
    /// Returns false only when a crash carries an exception but no logger can be resolved; a null
    /// crashlog or one without an exception still returns true.
    /// </summary>
    static bool HandleCrashLog(Crashlog? crashlog)
    {
        if (crashlog?.Exception is not null)
        {
            var logger = ServiceHelper.Resolve<ILogger<MauiApp>>();
            if (logger is null)
            {
                return false;
            }
            
            // The crash timestamp goes into a logging scope so the sink records it with the
            // critical entry.
            using (logger.BeginScope(new Dictionary<string, object> {{nameof(crashlog.Timestamp), crashlog.Timestamp}}))
            {
                logger.LogObject(crashlog.Exception, nameof(crashlog.Exception)).LogCritical("Crash occurred");
            }
            return true;
        }

        return true;
    }
}
