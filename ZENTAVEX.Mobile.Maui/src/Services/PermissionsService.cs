namespace ZENTAVEX.Mobile.Maui.Services;

using Microsoft.Maui.ApplicationModel;
using static Microsoft.Maui.ApplicationModel.Permissions;
using Microsoft.Maui.Devices;
using ZENTAVEX.Mobile.Maui.Controls;
using ZENTAVEX.Mobile.Maui.Resources;
using ZENTAVEX.Mobile.Maui.Services.Interfaces;

/// <summary>
/// Service for requesting and managing permissions on a device.
/// </summary>
/// <remarks>
/// This service builds on top of the MAUI Permissions class. Whereas MAUI Permissions does NOT handle the case where the permission was revoked or was granted <br/> this service does.
/// </remarks>
/// <inheritdoc/>
public class PermissionsService : IPermissionsService
{
    private readonly IPromptService promptService;
    private readonly IExtendedPermissionService extendedPermissionService;

    public PermissionsService(IPromptService promptService, IExtendedPermissionService extendedPermissionService)
    {
        this.promptService = promptService;
        this.extendedPermissionService = extendedPermissionService;
    }

    /// <summary>
    /// Checks if the specified permission has been granted or requests the permission if it has not yet been granted.
    /// </summary>
    /// <typeparam name="TPermission">The type of permission to check or request.</typeparam>
    /// <param name="reasonMessage">The reason for why this permission is needed, or else why the user is being sent to their settings to grant this permission.</param>
    /// <returns>True if the permission has been granted, false otherwise.</returns>
    public async Task<bool> CheckPermissionAsync<TPermission>(string reasonMessage)
        where TPermission : BasePermission, new()
    {
        // Status is read through the injected service so it can be substituted.
        PermissionStatus status = await extendedPermissionService.CheckStatusAsync<TPermission>();
        if (PermissionStatus.Granted.Equals(status))
        {
            return true;
        }

        // On iOS a denied or restricted permission cannot be requested again from the app. The
        // user is offered the settings page instead, and the result is false even if they go
        // there.
        if (DeviceInfo.Platform == DevicePlatform.iOS && (PermissionStatus.Denied.Equals(status) || PermissionStatus.Restricted.Equals(status)))
        {
            // iOS has dumb permissions
            if (await promptService.ShowConfirmAsync($"{reasonMessage} {AppResources.goToSettings}"))
            {
                AppInfo.Current.ShowSettingsUI();
            }
            return false;
        }

        // ShouldShowRationale is true if the user has previously denied the permission. Android only, always false for iOS
        if (DeviceInfo.Platform == DevicePlatform.Android && Permissions.ShouldShowRationale<TPermission>())
        {
            // The rationale is awaited, so the alert is closed before the system request appears.
            await promptService.ShowAlertAsync("Permission Required", reasonMessage);
        }

        // Reached for every status other than Granted, except the iOS case above. The outcome of
        // the request alone decides the result.
        status = await extendedPermissionService.RequestAsync<TPermission>();
        if (PermissionStatus.Granted.Equals(status))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
