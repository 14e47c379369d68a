/*
 * Checks a permission chosen by type and returns a true/false result.
 */
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;

namespace ZENTAVEX.Mobile.Maui.Services.Interfaces
{
    public interface IPermissionsService
    {
       /// <summary>
       /// The reason message comes from the caller, so each permission check can carry its own
       /// explanation text.
       /// </summary>
       Task<bool> CheckPermissionAsync<TPermission>(string reasonMessage) where TPermission : Permissions.BasePermission, new();
    }
}
