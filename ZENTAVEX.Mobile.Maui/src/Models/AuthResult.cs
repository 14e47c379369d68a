/*
 * Result of authentication: token, expiry time and user.
 */
using System;
namespace ZENTAVEX.Mobile.Maui.Models;

public class AuthResult
{
    public DateTimeOffset ExpiresOn { get; set; }
    public string Token { get; set; }
    public string AuthenticatedUser { get; set; }
}
