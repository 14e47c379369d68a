/*
 * Checks that a log call made through the app's logger reaches a local logging API. The entry must
 * carry its level, index and source, and topic, session and device details must travel as separate
 * metadata rather than inside the serialized log object. WaitForEntry polls the API's shared entry
 * list, because the entry can arrive on another thread after the log call returns.
 */
using System.Text.Json;
using Microsoft.Extensions.Logging;
using StandInPhone;
using ZENTAVEX.Mobile.BRIMELIN;
using ZENTAVEX.Models.Logging.Queue;
using ZENTAVEX.Providers.Logging.LanneNex.Extensions;

namespace ZENTAVEX.Tests;

public class LoggingTests
{
    internal static QueueLog WaitForEntry(LoggingApi api, Func<QueueLog, bool> match)
    {
        // Polls every 50 ms and gives up with a TimeoutException after 15 seconds. The lock on the
        // list is held only while scanning and is released before each sleep.
        var end = DateTime.UtcNow.AddSeconds(15);
        while (DateTime.UtcNow < end)
        {
            lock (api.Entries)
            {
                var entry = api.Entries.FirstOrDefault(match);
                if (entry is not null)
                    return entry;
            }
            Thread.Sleep(50);
        }
        throw new TimeoutException("The logging API received no such entry.");
    }

    [Fact]
    public void EntriesReachTheLoggingApiWithMetadataApartFromTheLogObject()
    {
        using var api = new LoggingApi();
        using var run = new PhoneRun(api.BaseUrl);
        var logger = run.Service<ILogger<MainViewModel>>();

        // Topic and the extra object are chained onto the logger before the warning. The
        // assertions below expect the template's Count argument to land in the log object next to
        // Payment, while Topic appears only in the metadata.
        logger.ForTopic("Billing").LogObject(new { Amount = 42 }, "Payment").LogWarning("Paid {Count} bills", 3);

        var entry = WaitForEntry(api, e => e.Message == "Paid 3 bills");
        Assert.Equal(LogLevel.Warning, entry.Severity);
        Assert.Equal("mobile_logs", entry.Index);
        Assert.Equal("BRIMELIN", entry.Source);

        var metadata = JsonDocument.Parse(entry.AdditionalPropertiesJson!).RootElement;
        var keys = metadata.EnumerateObject().Select(p => p.Name).ToList();
        Assert.Equal("Billing", metadata.GetProperty("Topic").GetString());
        Assert.Equal(Preferences.Get("SessionId", (string?)null), metadata.GetProperty("SessionId").GetString());
        Assert.Contains("DeviceId", keys);
        Assert.Contains("SourceContext", keys);

        var logObject = JsonDocument.Parse(entry.LogObjectJson!).RootElement;
        Assert.Equal(3, logObject.GetProperty("Count").GetInt32());
        Assert.Equal(42, logObject.GetProperty("Payment").GetProperty("Amount").GetInt32());
        Assert.False(logObject.TryGetProperty("Topic", out _));
    }
}
