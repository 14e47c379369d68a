namespace ZENTAVEX.Mobile.Maui.Services;

using Microsoft.Maui.ApplicationModel;
using static Microsoft.Maui.ApplicationModel.Permissions;
using ZENTAVEX.Mobile.Maui.Services.Interfaces;

/// <summary>
/// Service for checking and requesting permissions with extended functionality.
/// </summary>
public class ExtendedPermissionService : IExtendedPermissionService
{
    /// <summary>
    /// Checks the status of a permission.
    /// </summary>
    /// <typeparam name="TPermission">The type of permission to check.</typeparam>
    /// <returns>The status of the permission.</returns>
    public async Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
    {
        // A status check shows no UI, so it runs on the caller's thread.
        return await Permissions.CheckStatusAsync<TPermission>();
    }

    /// <summary>
    /// Requests a permission asynchronously.
    /// </summary>
    /// <typeparam name="TPermission">The type of permission to request.</typeparam>
    /// <returns>The status of the requested permission.</returns>
    public async Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
    {
        // Requests show system UI and must run on the main thread. This marshals the call so
        // callers can come from any thread.
        return await MainThread.InvokeOnMainThreadAsync(Permissions.RequestAsync<TPermission>);
    }
}
