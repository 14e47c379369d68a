/*
 * Holds the sign-in settings used to build the MSAL client; only AndroidParentWindow is optional
 * and may be filled in later.
 */
namespace ZENTAVEX.Mobile.Maui.Models;

public class MSAuthOptions
{
    public required string RedirectUri { get; set; }

    public required string AppId { get; set; }

    public required string ClientID { get; set; }    

    public required string[] ApiScopes { get; set; }

    public object? AndroidParentWindow { get; set; }
}
