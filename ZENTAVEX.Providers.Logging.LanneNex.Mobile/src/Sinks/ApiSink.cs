/*
 * Turns batches of Serilog events into queue log records and posts them to a REST endpoint in one
 * call. The periodic batching wrapper calls EmitBatchAsync with the buffered events. Each event's
 * timestamp, level and rendered message, plus the sink options, fill a QueueLog. Its properties
 * are split into two JSON strings: those named in the metadata keys, and all the others. If the
 * REST service can't be resolved, the batch is dropped.
 */
using ZENTAVEX.Mobile.Maui.Services.Interfaces;
using ZENTAVEX.Models;
using ZENTAVEX.Models.Logging.Queue;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting.Json;
using Serilog.Sinks.PeriodicBatching;

namespace ZENTAVEX.Providers.Logging.LanneNex.Mobile.Sinks
{
    public class ApiSink : IBatchedLogEventSink
    {
        private ITokenlessRestService restService;
        /// <summary>
        /// The ??= keeps the field null when resolution fails, so each later batch tries to resolve
        /// the service again.
        /// </summary>
        private ITokenlessRestService RestService => restService ??= ZENTAVEX.Mobile.Maui.Helpers.ServiceHelper.TryResolve<ITokenlessRestService>();
        private readonly SinkOptions options;
        private readonly string endpoint;
        private const int metadataKey = 1;
        private const int logObjectKey = 2;

        public ApiSink(SinkOptions options, string[] enricherKeys, string endpoint)
        {
            this.options = options;
            // Union merges the configured keys with the enricher keys and removes duplicates, so
            // {DeviceId} and {DeviceId, SessionId} give {DeviceId, SessionId}; the result is
            // written back into the options object passed in.
            this.options.MetadataKeys = (options.MetadataKeys ?? Array.Empty<string>()).Union(enricherKeys ?? []);
            this.endpoint = endpoint;
        }

        public async Task EmitBatchAsync(IEnumerable<LogEvent> batch)
        {
            if (RestService is not null)
            {
                List<QueueLog> queueLogs = [];

                foreach (var logEvent in batch)
                {
                    try
                    {
                        var queueLog = new QueueLog
                        {
                            TimeStamp = logEvent.Timestamp,
                            Index = options.Index,
                            Host = Environment.MachineName,
                            Severity = MapSerilogLogLevel(logEvent.Level),
                            Source = options.ApplicationName,
                            Message = logEvent.RenderMessage()
                        };

                        // Each property goes to key 1 if its name is a metadata key and to key 2
                        // otherwise; with keys {DeviceId}, the properties DeviceId and OrderId
                        // land in separate groups.
                        var groupedProperties = logEvent.Properties
                            .GroupBy(p =>
                            {
                                return options.MetadataKeys != null && options.MetadataKeys.Contains(p.Key) ? metadataKey : logObjectKey;
                            });

                        /* json object containing MetaData */
                        var metadataProperties = groupedProperties.FirstOrDefault(g => g.Key == metadataKey)?.ToDictionary(x => x.Key, x => x.Value);
                        // A group with no members does not exist, so its JSON field stays unset
                        // rather than becoming an empty object.
                        if (metadataProperties != null)
                            queueLog.AdditionalPropertiesJson = SerializeLogEventProperties(metadataProperties);

                        /* json object containing LogObject */
                        var logObjectProperties = groupedProperties.FirstOrDefault(g => g.Key == logObjectKey)?.ToDictionary(x => x.Key, x => x.Value);
                        if (logObjectProperties != null)
                            queueLog.LogObjectJson = SerializeLogEventProperties(logObjectProperties);

                        // An event that throws while being converted, such as one with an unmapped
                        // level, is left out of the list, and the remaining events continue.
                        queueLogs.Add(queueLog);
                    }
                    catch
                    {

                    }
                }

                // The list goes out in a single POST, even when it is empty, and an exception from
                // the send is caught, so the batch is not retried.
                try
                {
                    // Send batch log to API
                    await RestService.PostNoLog<DataResponse<bool>>(endpoint, queueLogs);
                }
                catch
                {

                }
            }
        }

        public Task OnEmptyBatchAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Writes the JSON object by hand: each key in quotes, then its value from
        /// JsonValueFormatter with no type tag, with commas only between entries, so A=1 and B="x"
        /// give {"A":1,"B":"x"}, and an empty dictionary gives {}.
        /// </summary>
        private static string SerializeLogEventProperties
        (
            IDictionary<string, LogEventPropertyValue> logEventProperties
        )
        {
            bool commaRequired = false;
            using var stringWriter = new StringWriter();
            stringWriter.Write('{');
            foreach (var prop in logEventProperties)
            {
                if (commaRequired)
                {
                    stringWriter.Write(',');
                }
                else
                {
                    commaRequired = true;
                }

                stringWriter.Write("\"" + prop.Key + "\":");
                new JsonValueFormatter(typeTagName: null)
                    .Format(prop.Value, stringWriter);
            }

            stringWriter.Write('}');
            return stringWriter.ToString();
        }

        /// <summary>
        /// Verbose maps to Trace and Fatal to Critical, the other levels keep their names, and any
        /// value outside the switch throws.
        /// </summary>
        private static Microsoft.Extensions.Logging.LogLevel MapSerilogLogLevel(LogEventLevel logEventLevel)
        {
            return logEventLevel switch
            {
                LogEventLevel.Verbose => Microsoft.Extensions.Logging.LogLevel.Trace,
                LogEventLevel.Debug => Microsoft.Extensions.Logging.LogLevel.Debug,
                LogEventLevel.Information => Microsoft.Extensions.Logging.LogLevel.Information,
                LogEventLevel.Warning => Microsoft.Extensions.Logging.LogLevel.Warning,
                LogEventLevel.Error => Microsoft.Extensions.Logging.LogLevel.Error,
                LogEventLevel.Fatal => Microsoft.Extensions.Logging.LogLevel.Critical,
                _ => throw new ArgumentOutOfRangeException(nameof(logEventLevel), logEventLevel, "Unknown LogEventLevel value.")
            };
        }
    }
}
