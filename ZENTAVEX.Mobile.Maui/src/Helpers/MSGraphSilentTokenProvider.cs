/*
 * Supplies Kiota request authentication with access tokens taken silently from MSAL for the first
 * cached account, asking only for the Files.Read scope.
 */
using Microsoft.Identity.Client;
using Microsoft.Kiota.Abstractions.Authentication;

namespace ZENTAVEX.Mobile.Maui.Helpers;

public class MSGraphSilentTokenProvider(IPublicClientApplication pca) : IAccessTokenProvider
{
    public AllowedHostsValidator AllowedHostsValidator { get; }

    readonly IPublicClientApplication pca = pca;

    public async Task<string> GetAuthorizationTokenAsync(Uri uri, Dictionary<string, object>? additionalAuthenticationContext = null, CancellationToken cancellationToken = default)
    {
        // FirstOrDefault gives null when no account is cached, and the silent call cannot then
        // succeed, so an interactive sign-in has to come first.
        var account = (await pca.GetAccountsAsync()).FirstOrDefault();

        var authResult = await pca.AcquireTokenSilent(new List<string>()
        {
            "Files.Read"
        }, account).ExecuteAsync().ConfigureAwait(false);

        return authResult.AccessToken;
    }
}
