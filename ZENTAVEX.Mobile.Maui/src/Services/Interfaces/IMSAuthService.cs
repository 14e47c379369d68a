/*
 * Signs a user in and out and validates the user or a given AuthResult.
 */
using System.Threading.Tasks;
using ZENTAVEX.Mobile.Maui.Models;

namespace ZENTAVEX.Mobile.Maui.Services.Interfaces;

public interface IMSAuthService
    {
        Task<AuthResult> SignInAsync();
        Task<bool> SignOutAsync();
        Task<string> ValidateUser();
        bool ValidateToken(AuthResult authResult);
}
