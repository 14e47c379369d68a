/*
 * Checks or requests one platform permission, chosen by type parameter.
 */
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;

namespace ZENTAVEX.Mobile.Maui.Services.Interfaces
{
    public interface IExtendedPermissionService
    {
        /// <summary>
        /// Both methods return the full MAUI PermissionStatus rather than a true/false result, so
        /// callers can tell statuses such as denied and granted apart.
        /// </summary>
        Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : Permissions.BasePermission, new();


        Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : Permissions.BasePermission, new();

    }


}
