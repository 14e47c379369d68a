/*
 * Builds the app's Serilog configuration with application, device and session properties, a
 * minimum level, and the settings from the ZENTAVEXLogging section. GetLoggingConfiguration
 * applies the base setup, and IncludeSessionId is added separately with the app builder.
 */
using Destructurama;
using Microsoft.Extensions.Configuration;
using ZENTAVEX.Mobile.Maui.Helpers.LifecycleHelper;
using ZENTAVEX.Providers.Logging.LanneNex.Mobile.Enrichers;
using Serilog;
using Serilog.Events;

namespace ZENTAVEX.Providers.Logging.LanneNex.Mobile
{
    public static class ZENTAVEXLoggerConfiguration
    {
        /// <summary>
        /// These are the names of the properties attached here, plus SourceContext; when passed to
        /// ApiSink as enricherKeys, they go into the metadata JSON instead of the log object JSON.
        /// </summary>
        public static readonly string[] EnricherKeys = ["ApplicationName", "DeviceInfo", "SourceContext", "DeviceId", "SessionId"];

        public static LoggerConfiguration GetLoggingConfiguration(IConfiguration config)
        {
            var loggerConfiguration = new LoggerConfiguration();

            loggerConfiguration.SetBaseConfiguration(config);

            return loggerConfiguration;
        }

        /// <summary>
        /// A new GUID is stored under SessionId at every app startup, and the enricher is given the
        /// same key, so the two strings must match.
        /// </summary>
        public static LoggerConfiguration IncludeSessionId(this LoggerConfiguration loggerConfiguration, Microsoft.Maui.Hosting.MauiAppBuilder builder)
        {
            // Add a new session id to the storage during app life cycle start
            builder.OnStartup(() => Microsoft.Maui.Storage.Preferences.Set("SessionId", Guid.NewGuid().ToString()));

            loggerConfiguration.Enrich.With(new ValueFromPreferenceEnricher("SessionId"));

            return loggerConfiguration;
        }

        private static LoggerConfiguration SetBaseConfiguration(this LoggerConfiguration loggerConfiguration, IConfiguration contextConfiguration)
        {
            // DeviceId and the device info are read once, when this configuration is built;
            // destructureObjects keeps the device info as a structured object rather than its
            // string form.
            loggerConfiguration.Destructure.UsingAttributes()
                .Enrich.FromLogContext()
                .Enrich.WithProperty("ApplicationName", Microsoft.Maui.ApplicationModel.AppInfo.Current.Name)
                .Enrich.WithProperty("DeviceInfo", Microsoft.Maui.Devices.DeviceInfo.Current, destructureObjects: true)
                .Enrich.WithProperty("DeviceId", ZENTAVEX.Mobile.Maui.Services.Device.GetDeviceId());

            loggerConfiguration.MinimumLevel.Information();
            loggerConfiguration.MinimumLevel.Override("Microsoft.Maui.Controls.Xaml.Diagnostics.BindingDiagnostics", LogEventLevel.Fatal);
            // The section is read last, so levels or overrides set in ZENTAVEXLogging can replace
            // the defaults set just above.
            loggerConfiguration.ReadFrom.Configuration(contextConfiguration.GetSection("ZENTAVEXLogging"));

            return loggerConfiguration;
        }
    }
}
