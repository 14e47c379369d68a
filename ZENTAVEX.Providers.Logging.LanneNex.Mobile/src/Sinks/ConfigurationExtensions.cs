/*
 * Extension methods on a Serilog configuration: one adds attribute-based and Json.NET
 * destructuring plus exception-detail enrichment, and the other wraps an ApiSink in a periodic
 * batching sink and registers it.
 */
using Destructurama;
using Microsoft.Maui.ApplicationModel;
using Serilog;
using Serilog.Configuration;
using Serilog.Exceptions;
using Serilog.Sinks.PeriodicBatching;
using System.Collections.Immutable;
using ZENTAVEX.Providers.Logging.LanneNex.Mobile.Enrichers;

namespace ZENTAVEX.Providers.Logging.LanneNex.Mobile.Sinks;

public static class ConfigurationExtensions
{
    public static LoggerConfiguration BaseConfiguration(this LoggerConfiguration loggerConfiguration)
    {
        return loggerConfiguration.Destructure
            .UsingAttributes()
            .Destructure
            .JsonNetTypes()
            .Enrich
            .WithExceptionDetails();
    }

    public static LoggerConfiguration ApiSink(this LoggerSinkConfiguration loggerConfiguration, SinkOptions sinkOptions, string[] enricherKeys, string urlEndpoint)
    {
        var apiSink = new ApiSink(sinkOptions, enricherKeys, urlEndpoint);
        // Each batch holds at most 100 events and flushes every minute, the first event goes out
        // without waiting, and at most 10000 events can wait in the queue.
        var options = new PeriodicBatchingSinkOptions
        {
            BatchSizeLimit = 100,
            Period = TimeSpan.FromMinutes(1),
            EagerlyEmitFirstEvent = true,
            QueueLimit = 10000
        };
        var sendLoggingActionToBeBatched = new PeriodicBatchingSink(apiSink, options);
        return loggerConfiguration.Sink(sendLoggingActionToBeBatched);
    }
}
