using StandInPhone;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZENTAVEX.Tests;

/// <summary>
/// A new stand-in phone with its own storage folder, started with the app as Android starts it.
/// </summary>
public sealed class PhoneRun : IDisposable
{
    public PhoneRun(string? loggingApiUrl = null, string? folder = null, DevicePlatform? platform = null, Func<MauiApp>? createApp = null)
    {
        Phone = new StandInPhone.Phone(folder ?? Directory.CreateTempSubdirectory("zentavex-test").FullName);
        Phone.Platform = platform ?? DevicePlatform.Android;
        Phone.Start(loggingApiUrl, createApp);
    }

    public StandInPhone.Phone Phone { get; }
    public T Service<T>() where T : notnull => Phone.App.Services.GetRequiredService<T>();

    /// <summary>
    /// Runs the phone's UI thread until the app's task ends; tests run on that thread.
    /// </summary>
    public void Wait(Task task)
    {
        Phone.Dispatcher.Run(TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(10), () => task.IsCompleted);
        task.GetAwaiter().GetResult();
    }

    /// <summary>
    /// Runs the phone's UI thread until the condition holds (work on other threads may come late).
    /// </summary>
    public void Until(Func<bool> condition)
    {
        Phone.Dispatcher.Run(TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(10), condition);
    }

    public void Dispose() => Phone.Dispose();
}
