/*
 * Builds the MSAL public client application from MSAuthOptions, with a fixed authority, the
 * options' redirect URI and one platform-specific setting.
 */
using Microsoft.Identity.Client;
using Microsoft.Maui.Devices;
using ZENTAVEX.Mobile.Maui.Models;

namespace ZENTAVEX.Mobile.Maui.Helpers;

public static class MSGraphHelper
{
    public static IPublicClientApplication CreatePCA(MSAuthOptions mSAuthOptions)
    {
        var pcaBuilder = PublicClientApplicationBuilder.Create(mSAuthOptions.ClientID)
            .WithAuthority("https://login.microsoftonline.com/tenant.example", true)
            .WithRedirectUri(mSAuthOptions.RedirectUri);

        if (DeviceInfo.Platform == DevicePlatform.Android)
        {
            // The lambda reads AndroidParentWindow each time it is invoked, so a window attached
            // later through MSAuthOptionsFactory is still picked up.
            pcaBuilder.WithParentActivityOrWindow(() => mSAuthOptions.AndroidParentWindow);
        }
        else if (DeviceInfo.Platform == DevicePlatform.iOS)
        {
            pcaBuilder.WithIosKeychainSecurityGroup(mSAuthOptions.AppId);
        }

        return pcaBuilder.Build();
    }
}
