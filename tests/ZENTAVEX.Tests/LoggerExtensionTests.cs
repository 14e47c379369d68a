/*
 * Tests the logger extensions and the API sink. RecordingLogger keeps every entry with the scope
 * values open at the time, which shows what LogAction, LogActionResponse, LogTraceTime, ForTopic
 * and LogObject add. SinkOptions is read from configuration and checked for its defaults. ApiSink
 * sends one event per Serilog level to the local LoggingApi, and the test checks the level mapping
 * and how properties are split between metadata and the log object.
 */
using System.Diagnostics;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Serilog.Events;
using Serilog.Parsing;
using StandInPhone;
using ZENTAVEX.Providers.Logging.LanneNex.Extensions;
using ZENTAVEX.Providers.Logging.LanneNex.Mobile.Sinks;

namespace ZENTAVEX.Tests;

public class LoggerExtensionTests
{
    /// <summary>
    /// Records each entry with the scopes open while it was written, kept as logging providers
    /// keep them.
    /// </summary>
    private sealed class RecordingLogger : Microsoft.Extensions.Logging.ILogger
    {
        /// <summary>
        /// Holds the scopes opened through BeginScope so each Log call can read the ones still
        /// open.
        /// </summary>
        private readonly LoggerExternalScopeProvider scopes = new();
        /// <summary>
        /// Each entry keeps the level, event ID, formatted message and the merged scope values.
        /// </summary>
        public List<(LogLevel Level, EventId Id, string Message, Dictionary<string, object> Scopes)> Entries { get; } = new();

        public IDisposable BeginScope<TState>(TState state) where TState : notnull => scopes.Push(state);

        public bool IsEnabled(LogLevel logLevel) => true;

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
        {
            var open = new Dictionary<string, object>();
            // Merges every open scope into one dictionary; a key found again in a later scope
            // overwrites the earlier value.
            scopes.ForEachScope((scope, all) =>
            {
                // Every scope must be a Dictionary<string, object>; any other scope state would
                // throw InvalidCastException here.
                foreach (var pair in (Dictionary<string, object>)scope!)
                    all[pair.Key] = pair.Value;
            }, open);
            // The message is formatted at once, so the entry keeps its text even if the state
            // changes later.
            Entries.Add((logLevel, eventId, formatter(state, exception), open));
        }
    }

    [Fact]
    public void ActionEntriesCarryTheCallerInScopes()
    {
        var logger = new RecordingLogger();
        // Both calls take the caller from compiler-supplied caller info, so the messages begin
        // with this test's method name.
        logger.LogAction();
        logger.LogActionResponse();

        var (level, id, message, scopes) = logger.Entries[0];
        // Event ID 2000 and the suffix " Action" come from LogAction; the response below has 2100
        // and " Action Response".
        Assert.Equal((LogLevel.Information, 2000, "ActionEntriesCarryTheCallerInScopes Action"), (level, id.Id, message));
        // The caller file path and line number arrive as scope values, not in the message.
        Assert.EndsWith("LoggerExtensionTests.cs", (string)scopes["CallerFilePath"]);
        Assert.IsType<int>(scopes["CallerLineNumber"]);
        Assert.Equal((2100, "ActionEntriesCarryTheCallerInScopes Action Response"), (logger.Entries[1].Id.Id, logger.Entries[1].Message));
    }

    [Fact]
    public void TraceTimeLogsTheSectionAndRestartsTheWatch()
    {
        var logger = new RecordingLogger();
        var watch = Stopwatch.StartNew();
        // Ensures at least 200 ms have passed, so the logged time is at least 200.
        Thread.Sleep(200);
        logger.LogTraceTime(watch);

        var (level, id, message, _) = Assert.Single(logger.Entries);
        Assert.Equal((LogLevel.Trace, 4000), (level, id.Id));
        // The message must be exactly "<method> took N milliseconds to complete." and N is pulled
        // out as a number.
        var logged = long.Parse(System.Text.RegularExpressions.Regex.Match(message, @"^TraceTimeLogsTheSectionAndRestartsTheWatch took (\d+) milliseconds to complete\.$").Groups[1].Value);
        Assert.True(logged >= 200);
        Assert.True(watch.IsRunning);
        // The watch is still running but shows less than the logged time, so it was restarted when
        // the entry was written.
        Assert.True(watch.ElapsedMilliseconds < logged);
    }

    [Fact]
    public void TopicAndObjectAreScopesOfEveryEntryOfTheWrapperOnly()
    {
        var logger = new RecordingLogger();
        // The topic and the object are both scopes of the returned wrapper, and the object's key
        // is its name prefixed with "@".
        var wrapped = logger.ForTopic("Billing").LogObject(new { Amount = 42 }, "Payment");
        wrapped.LogInformation("first");
        wrapped.LogInformation("second");
        logger.LogInformation("plain");

        Assert.All(logger.Entries.Take(2), e => Assert.Equal(["Topic", "@Payment"], e.Scopes.Keys));
        Assert.Equal("Billing", logger.Entries[0].Scopes["Topic"]);
        // The original logger is unchanged: an entry written directly to it has no scopes.
        Assert.Empty(logger.Entries[2].Scopes);
    }

    [Fact]
    public void SinkOptionsReadTheSectionWithDefaults()
    {
        using var run = new PhoneRun();
        // Only MetadataKeys is set, so every other option takes its default.
        var section = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?> { ["Logging:MetadataKeys:0"] = "Topic" }).Build().GetSection("Logging");

        var options = new SinkOptions(section);

        // With no values in the section, ApplicationName is BRIMELIN and Index is web_logs.
        Assert.Equal(("BRIMELIN", "web_logs"), (options.ApplicationName, options.Index));
        Assert.Equal(["Topic"], options.MetadataKeys!);
    }

    [Fact]
    public void ApiSinkMapsLevelsAndGroupsPropertiesByMetadataKeys()
    {
        using var api = new LoggingApi();
        using var run = new PhoneRun(api.BaseUrl);
        // An empty section, so every value comes from the defaults; only MetadataKeys is set, to
        // Topic.
        var options = new SinkOptions(new ConfigurationBuilder().Build().GetSection("none")) { MetadataKeys = ["Topic"] };
        var sink = new ApiSink(options, ["SessionId"], "Log");
        // Serilog has six levels, Verbose through Fatal; each event's message is its level name,
        // so each entry can be matched to the level that produced it.
        var levels = Enum.GetValues<LogEventLevel>();
        var events = levels.Select(level => new LogEvent(DateTimeOffset.Now, level, null, new MessageTemplateParser().Parse($"{level}"),
            [new LogEventProperty("Topic", new ScalarValue("Billing")), new LogEventProperty("SessionId", new ScalarValue("s1")), new LogEventProperty("Count", new ScalarValue(3))]));

        run.Wait(sink.EmitBatchAsync(events));

        // Verbose maps to Trace and Fatal to Critical, and the four levels between keep their
        // names.
        Assert.Equal([LogLevel.Trace, LogLevel.Debug, LogLevel.Information, LogLevel.Warning, LogLevel.Error, LogLevel.Critical],
            levels.Select(level => LoggingTests.WaitForEntry(api, e => e.Message == $"{level}").Severity));
        // Every event carries the same properties, so whichever entry arrives first can be
        // checked.
        var entry = api.Entries[0];
        // Topic, named in MetadataKeys, and SessionId, passed to the sink, go into the metadata;
        // Count, named in neither, goes into the log object.
        Assert.Equal("{\"Topic\":\"Billing\",\"SessionId\":\"s1\"}", entry.AdditionalPropertiesJson);
        Assert.Equal("{\"Count\":3}", entry.LogObjectJson);
        Assert.Equal("web_logs", entry.Index);
    }
}
