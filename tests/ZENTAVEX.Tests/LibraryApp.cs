using StandInPhone;
using ZENTAVEX.Mobile.Maui;
using ZENTAVEX.Mobile.Maui.Services.Interfaces;

namespace ZENTAVEX.Tests;

/// <summary>
/// An app as a caller of the shared library builds it: a Shell, 003's attachment and image page
/// services, and the drive stand-in for OneDrive.
/// </summary>
public class LibraryApp : Application
{
    /// <summary>
    /// A Shell with a single content page titled Home.
    /// </summary>
    protected override Window CreateWindow(IActivationState? activationState) =>
        new(new Shell { Items = { new ShellContent { Content = new ContentPage { Title = "Home" } } } });

    public static PhoneRun Start(IExtendedPermissionService permissions, string? drive = null, DevicePlatform? platform = null)
    {
        return new PhoneRun(platform: platform, createApp: () =>
        {
            // Each registration below is made in the builder that createApp returns, so PhoneRun
            // starts this app instead of the default one.
            var builder = MauiApp.CreateBuilder().UseMauiApp<LibraryApp>();
            builder.Services.AddSingleton(permissions);
            builder.Services.AddAttachmentService();
            builder.Services.AddDisplayImagePage();
            builder.Services.AddScoped<IStorageService, ZENTAVEX.Mobile.Maui.Services.StorageService>();
            // The drive lives in the given folder, or in the temp folder when none is given.
            builder.Services.AddSingleton<IMSGraphService>(new LocalDrive(drive ?? Path.GetTempPath()));
            return builder.Build();
        });
    }
}

/// <summary>
/// requestResult defaults to Denied, so a request only succeeds when a test asks for it.
/// </summary>
public sealed class PermissionStandIn(PermissionStatus status, PermissionStatus requestResult = PermissionStatus.Denied) : IExtendedPermissionService
{
    public int Requests { get; private set; }

    public Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : Permissions.BasePermission, new() => Task.FromResult(status);

    public Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : Permissions.BasePermission, new()
    {
        // Counted so a test can see whether the code asked the user at all.
        Requests++;
        return Task.FromResult(requestResult);
    }
}
