// Stand-ins for the phone's platform services (MAUI Essentials), which throw on plain net10.0:
// storage is kept under the phone's folder, and what the phone does (browser, dialer, email, maps)
// is shown on its screen.
using System.Reflection;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;

namespace StandInPhone;

internal static class Essentials
{
    public static void Install(Phone phone)
    {
        Set(typeof(AppInfo), new PhoneAppInfo());
        Set(typeof(DeviceInfo), new PhoneDeviceInfo(phone.Platform));
        Set(typeof(Preferences), new PhonePreferences(Path.Combine(phone.Folder, "preferences.json")));
        Set(typeof(FileSystem), new PhoneFileSystem(phone.Folder));
        Set(typeof(SecureStorage), new PhoneSecureStorage());
        Set(typeof(Browser), new PhoneBrowserApp(phone));
        Set(typeof(PhoneDialer), new PhoneDialerApp(phone));
        Set(typeof(Email), new PhoneEmailApp(phone));
        Set(typeof(Map), new PhoneMapsApp(phone));
        Set(typeof(MediaPicker), new PhonePicker(phone));
        Set(typeof(FilePicker), new PhonePicker(phone));
    }

    private static void Set(Type essential, object implementation)
    {
        var setter = essential.GetMethods(BindingFlags.Static | BindingFlags.NonPublic)
            .First(m => m.Name is "SetDefault" or "SetCurrent" && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(implementation));
        setter.Invoke(null, [implementation]);
    }
}

internal sealed class PhoneAppInfo : IAppInfo
{
    public string PackageName => "example.gasutility.brimelin";
    public string Name => "BRIMELIN";
    public string VersionString => "1.0.0";
    public Version Version => new(1, 0, 0);
    public string BuildString => "1";
    public AppTheme RequestedTheme => AppTheme.Light;
    public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
    public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
    public void ShowSettingsUI() { }
}

internal sealed class PhoneDeviceInfo(DevicePlatform platform) : IDeviceInfo
{
    public string Model => "Stand-in phone";
    public string Manufacturer => "ZENTAVEX";
    public string Name => "phone";
    public string VersionString => "14";
    public Version Version => new(14, 0);
    public DevicePlatform Platform => platform;
    public DeviceIdiom Idiom => DeviceIdiom.Phone;
    public DeviceType DeviceType => DeviceType.Virtual;
}

/// <summary>
/// Preferences kept in a JSON file, so they outlive a start as on a phone.
/// </summary>
internal sealed class PhonePreferences(string file) : IPreferences
{
    /// <summary>
    /// Any T round-trips as JSON here, whereas MAUI Preferences accepts only a fixed set of simple
    /// types and throws for others.
    /// </summary>
    private Dictionary<string, string> Load() =>
        File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))! : new();

    private void Save(Dictionary<string, string> values) => File.WriteAllText(file, JsonSerializer.Serialize(values));

    private static string Key(string key, string? sharedName) => $"{sharedName}/{key}";

    public bool ContainsKey(string key, string? sharedName) => Load().ContainsKey(Key(key, sharedName));

    public void Remove(string key, string? sharedName)
    {
        var values = Load();
        values.Remove(Key(key, sharedName));
        Save(values);
    }

    public void Clear(string? sharedName) => Save(Load().Where(v => !v.Key.StartsWith($"{sharedName}/")).ToDictionary());

    public void Set<T>(string key, T value, string? sharedName)
    {
        var values = Load();
        values[Key(key, sharedName)] = JsonSerializer.Serialize(value);
        Save(values);
    }

    public T Get<T>(string key, T defaultValue, string? sharedName) =>
        Load().TryGetValue(Key(key, sharedName), out var json) ? JsonSerializer.Deserialize<T>(json)! : defaultValue;
}

internal sealed class PhoneFileSystem(string folder) : IFileSystem
{
    public string CacheDirectory => Directory.CreateDirectory(Path.Combine(folder, "Cache")).FullName;
    public string AppDataDirectory => Directory.CreateDirectory(Path.Combine(folder, "AppData")).FullName;
    /// <summary>
    /// Reads from the app's base directory, where MAUI reads files packaged with the app.
    /// </summary>
    public Task<Stream> OpenAppPackageFileAsync(string filename) => Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));
    public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
}

internal sealed class PhoneSecureStorage : ISecureStorage
{
    /// <summary>
    /// Values live only in memory and unencrypted, so unlike SecureStorage on a device they are
    /// gone when the process ends.
    /// </summary>
    private readonly Dictionary<string, string> values = new();
    public Task<string?> GetAsync(string key) => Task.FromResult(values.GetValueOrDefault(key));
    public Task SetAsync(string key, string value)
    {
        values[key] = value;
        return Task.CompletedTask;
    }
    public bool Remove(string key) => values.Remove(key);
    public void RemoveAll() => values.Clear();
}

internal sealed class PhoneBrowserApp(Phone phone) : IBrowser
{
    public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
    {
        // Nothing opens: the address is only shown on the phone's screen, and true is always
        // returned.
        phone.Show($"system browser opened: {uri.OriginalString}");
        return Task.FromResult(true);
    }
}

internal sealed class PhoneDialerApp(Phone phone) : IPhoneDialer
{
    public bool IsSupported => true;
    public void Open(string number) => phone.Show($"dialer opened: {number}");
}

internal sealed class PhoneEmailApp(Phone phone) : IEmail
{
    public bool IsComposeSupported => true;
    public Task ComposeAsync(EmailMessage? message)
    {
        phone.Show($"email composed to: {string.Join(", ", message?.To ?? [])}");
        return Task.CompletedTask;
    }
}

internal sealed class PhoneMapsApp(Phone phone) : IMap
{
    public Task OpenAsync(double latitude, double longitude, MapLaunchOptions options)
    {
        phone.Show(FormattableString.Invariant($"maps opened: {latitude}, {longitude} ({options.NavigationMode})"));
        return Task.CompletedTask;
    }
    public Task OpenAsync(Placemark placemark, MapLaunchOptions options)
    {
        phone.Show($"maps opened: {placemark} ({options.NavigationMode})");
        return Task.CompletedTask;
    }
    public async Task<bool> TryOpenAsync(double latitude, double longitude, MapLaunchOptions options)
    {
        await OpenAsync(latitude, longitude, options);
        return true;
    }
    public async Task<bool> TryOpenAsync(Placemark placemark, MapLaunchOptions options)
    {
        await OpenAsync(placemark, options);
        return true;
    }
}

/// <summary>
/// The camera, gallery and file picker hand out the files the user chose beforehand (Phone.Picks);
/// with none chosen the pick is cancelled.
/// </summary>
internal sealed class PhonePicker(Phone phone) : IMediaPicker, IFilePicker
{
    public bool IsCaptureSupported => true;

    /// <summary>
    /// No chooser is shown and the options are ignored: the next queued path is returned, or null
    /// as for a cancelled pick, so the multi-pick methods give at most one file.
    /// </summary>
    private Task<FileResult?> Next(string what)
    {
        var path = phone.Picks.Count > 0 ? phone.Picks.Dequeue() : null;
        phone.Show($"{what}: {path ?? "cancelled"}");
        return Task.FromResult(path is null ? null : new FileResult(path));
    }

    public Task<FileResult?> PickPhotoAsync(MediaPickerOptions? options = null) => Next("photo chosen");
    public async Task<List<FileResult>> PickPhotosAsync(MediaPickerOptions? options = null) => [.. new[] { await Next("photo chosen") }.OfType<FileResult>()];
    public Task<FileResult?> CapturePhotoAsync(MediaPickerOptions? options = null) => Next("photo taken");
    public Task<FileResult?> PickVideoAsync(MediaPickerOptions? options = null) => Next("video chosen");
    public async Task<List<FileResult>> PickVideosAsync(MediaPickerOptions? options = null) => [.. new[] { await Next("video chosen") }.OfType<FileResult>()];
    public Task<FileResult?> CaptureVideoAsync(MediaPickerOptions? options = null) => Next("video taken");
    public Task<FileResult?> PickAsync(PickOptions? options = null) => Next("file chosen");
    public async Task<IEnumerable<FileResult?>> PickMultipleAsync(PickOptions? options = null) => [await Next("file chosen")];
}
