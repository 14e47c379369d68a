/*
 * Tests the crash log. A faulted task that nothing observes is left for the garbage collector, and
 * crashlog.txt then appears in the phone's AppData folder. One test starts the app again on the
 * same folder with a logging API and checks that the log arrives as one Critical entry with the
 * first run's device ID, a recent time and the whole exception chain, and that the file is then
 * deleted. The other offers the log to a HandleCrashLog callback that returns false and checks
 * that the file is kept.
 */
using System.Runtime.CompilerServices;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.LifecycleEvents;
using StandInPhone;
using ZENTAVEX.Mobile.Maui.Services;

namespace ZENTAVEX.Tests;

public class CrashLogTests
{
    /// <summary>
    /// Kept out of the caller so the faulted task is referenced only inside this call; once it
    /// returns, the task can be collected and its finalizer can report the exception as unobserved.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void LeaveFaultedTask(Exception exception) => Task.FromException(exception);

    /// <summary>
    /// An exception that nothing observes reaches the app's unhandled exception handler.
    /// </summary>
    private static string Crash(PhoneRun run, Exception exception)
    {
        // The file the crash handler writes under the phone's storage folder; the next start reads
        // it from the same place.
        var crashLog = Path.Combine(run.Phone.Folder, "AppData", "crashlog.txt");
        LeaveFaultedTask(exception);
        // Polls up to 100 times with 50 ms sleeps, about 5 seconds in all, forcing a collection
        // and waiting for finalizers each time, because an unobserved exception only surfaces when
        // the task is finalized.
        for (var i = 0; i < 100 && !File.Exists(crashLog); i++)
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Thread.Sleep(50);
        }
        Assert.True(File.Exists(crashLog));
        return crashLog;
    }

    [Fact]
    public void CrashIsWrittenThenLoggedAsCriticalAtTheNextStartAndRemoved()
    {
        using var api = new LoggingApi();
        var folder = Directory.CreateTempSubdirectory("zentavex-crash").FullName;
        string crashLog, deviceId;
        // The first run is disposed before the second starts, so only the second run, which has
        // the API URL, finds the log and sends it.
        using (var run = new PhoneRun(folder: folder))
        {
            crashLog = Crash(run, new InvalidOperationException("Payment failed", new TimeoutException("Gateway timed out")));
            // Read while the first run is alive so it can be compared with the DeviceId the second
            // run sends in the metadata.
            deviceId = Preferences.Get("DeviceId", "");
        }

        using var next = new PhoneRun(api.BaseUrl, folder);
        var entry = LoggingTests.WaitForEntry(api, e => e.Message == "Crash occurred");

        Assert.Equal(LogLevel.Critical, entry.Severity);
        var metadata = JsonDocument.Parse(entry.AdditionalPropertiesJson!).RootElement;
        Assert.Equal(deviceId, metadata.GetProperty("DeviceId").GetString());
        var timestamp = metadata.GetProperty("Timestamp").GetDateTime();
        // The timestamp is compared with local time and must be under a minute old, so it is the
        // time of this crash.
        Assert.True(DateTime.Now - timestamp < TimeSpan.FromMinutes(1));
        var exception = JsonDocument.Parse(entry.LogObjectJson!).RootElement.GetProperty("Exception");
        Assert.Contains("Payment failed", exception.ToString());
        Assert.Contains("Gateway timed out", exception.ToString());
        Assert.False(File.Exists(crashLog));
    }

    [Fact]
    public void CrashLogThatIsNotHandledStaysForTheNextStart()
    {
        using var run = new PhoneRun();
        var crashLog = Crash(run, new InvalidOperationException("Not sent"));

        string? offered = null;
        // A builder that is never started on the phone; its callback records the offered exception
        // and returns false, which leaves the file in place.
        var builder = MauiApp.CreateBuilder().HandleCrashLog(log =>
        {
            // The thrown exception arrives as the inner exception of the logged one, so "Not sent"
            // is read one level down.
            offered = log.Exception?.InnerException?.Message;
            return false;
        });
        // Runs the built app's OnStartup lifecycle actions by hand, as Phone.Start does for the
        // app it starts.
        builder.Build().Services.GetRequiredService<ILifecycleEventService>().InvokeEvents<Action>("OnStartup", action => action());
        // Pumps the phone's UI thread until the callback has run, after 1 second with nothing
        // queued, or after 5 seconds at most.
        run.Phone.Dispatcher.Run(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(5), () => offered is not null);

        Assert.Equal("Not sent", offered);
        Assert.True(File.Exists(crashLog));
    }
}
