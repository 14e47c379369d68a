using ZENTAVEX.Phone;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZENTAVEX.Tests;

/// <summary>
/// A new stand-in phone with its own storage folder, started with the app as Android starts it.
/// </summary>
public sealed class PhoneRun : IDisposable
{
    public PhoneRun(string? loggingApiUrl = null, string? folder = null)
    {
        Phone = new Phone.Phone(folder ?? Directory.CreateTempSubdirectory("zentavex-test").FullName);
        Phone.Start(loggingApiUrl);
    }

    public Phone.Phone Phone { get; }
    public T Service<T>() where T : notnull => Phone.App.Services.GetRequiredService<T>();
    public void Dispose() => Phone.Dispose();
}
