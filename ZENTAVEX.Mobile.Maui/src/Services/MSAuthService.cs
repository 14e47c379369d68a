namespace ZENTAVEX.Mobile.Maui.Services;

using Microsoft.Extensions.Logging;
using Microsoft.Identity.Client;
using ZENTAVEX.Mobile.Maui.Helpers;
using ZENTAVEX.Mobile.Maui.Models;
using ZENTAVEX.Mobile.Maui.Services.Interfaces;

/// <summary>
/// Service for authenticating and managing Microsoft Azure Active Directory (AAD) sessions.
/// </summary>
public class MSAuthService : IMSAuthService
{
    private readonly ILogger logger;
    private readonly MSAuthOptions mSAuthOptions;
    /// <summary>
    /// Counts consecutive failed interactive sign-ins. It is reset on success and after the forced
    /// sign-out.
    /// </summary>
    private int cancelledLoginAttempts;

    private readonly IPublicClientApplication pca;

    public MSAuthService(ILogger<MSAuthService> logger, MSAuthOptionsFactory mSAuthOptionsFactory)
    {
        this.logger = logger;
        mSAuthOptions = mSAuthOptionsFactory.MSAuthOptions;
        // This service keeps its own client application, built from the shared options.
        pca = MSGraphHelper.CreatePCA(mSAuthOptions);
    }

    /// <summary>
    /// Signs in a user to Microsoft Azure Active Directory (AAD) and returns an <see cref="AuthResult"/> object
    /// containing the authentication token, username, and expiration date/time.
    /// </summary>
    /// <returns>An <see cref="AuthResult"/> object containing the signed-in user's information, or <c>null</c> if the sign-in attempt fails.</returns>
    public async Task<AuthResult> SignInAsync()
    {
        try
        {
            // Silent acquisition uses the first cached account. With no cached account MSAL throws
            // MsalUiRequiredException, which falls through to interactive sign-in.
            var account = (await pca.GetAccountsAsync()).FirstOrDefault();
            var result = await pca
                .AcquireTokenSilent(scopes: mSAuthOptions.ApiScopes, account).ExecuteAsync();
            // ExpiresOn falls back to DateTime.MinValue, so ValidateToken treats a missing result
            // as expired.
            return new AuthResult
            {
                AuthenticatedUser = ParseUsername(result?.Account?.Username),
                ExpiresOn = result?.ExpiresOn ?? DateTime.MinValue,
                Token = result?.AccessToken
            };
        }
        catch (MsalUiRequiredException)
        {
            try
            {
                var accounts = await pca.GetAccountsAsync();
                // Interactive sign-in in the embedded web view, prefilled with the first cached
                // account when there is one.
                var result = await pca.AcquireTokenInteractive(scopes: mSAuthOptions.ApiScopes)
                    .WithAccount(accounts.FirstOrDefault())
                    .WithUseEmbeddedWebView(true).ExecuteAsync();
                cancelledLoginAttempts = 0;
                return new AuthResult
                {
                    AuthenticatedUser = ParseUsername(result?.Account?.Username),
                    ExpiresOn = result?.ExpiresOn ?? DateTime.MinValue,
                    Token = result?.AccessToken
                };
            }
            catch (System.Exception exc)
            {
                logger.LogError(exc, exc.Message);
                // Any failure counts here, including the user cancelling. The third failure in a
                // row removes all accounts and restarts the count: failures 1 and 2 return null,
                // failure 3 signs out and returns null.
                cancelledLoginAttempts++;
                if (cancelledLoginAttempts > 2)
                {
                    await SignOutAsync();
                    cancelledLoginAttempts = 0;
                }
                // Callers get null on failure rather than an exception.
                return null;
            }
        }
        catch (System.Exception exc)
        {
            logger.LogError(exc, exc.Message);
            return null;
        }
    }

    /// <summary>
    /// Signs out the currently logged-in user from Microsoft Azure Active Directory (AAD) and clears the access token.
    /// </summary>
    /// <returns>A <see cref="Task"/> that represents the sign-out operation. The value of the <c>TResult</c> parameter contains a <see cref="bool"/> indicating whether the sign-out operation was successful.</returns>
    public async Task<bool> SignOutAsync()
    {
        try
        {
            var accounts = await pca.GetAccountsAsync();
            // Re-reads the account list after each removal until none remain. Any exception stops
            // the loop and returns false.
            while (accounts.Any())
            {
                await pca.RemoveAsync(accounts.FirstOrDefault());
                accounts = await pca.GetAccountsAsync();
            }
            return true;
        }
        catch (System.Exception exception)
        {
            logger.LogError(exception.Message);
            return false;
        }
    }

    /// <summary>
    /// Validates an authentication token by checking if it is not expired.
    /// </summary>
    /// <param name="authResult">The authentication result containing the token to be validated.</param>
    /// <returns>True if the token is valid, otherwise false.</returns>
    public bool ValidateToken(AuthResult authResult)
    {
        // A token counts as valid only if it expires more than five minutes from now, so renewal
        // happens ahead of expiry. For example, at 12:00 UTC a token expiring at 12:04 UTC is
        // already invalid.
        if (authResult != null)
            return authResult.ExpiresOn.CompareTo(DateTime.Now.AddMinutes(5).ToUniversalTime()) > 0;
        return false;
    }

    /// <summary>
    /// Validates that the current signed in user is the same as the user in the given username
    /// </summary>
    /// <returns>A <see cref="Task"/> that represents the validate operation. The value of the <c>TResult</c> parameter contains the username of the user who signed in, or <c>null</c> if the sign-in failed.</returns>
    public async Task<string> ValidateUser()
    {
        try
        {
            var accounts = await pca.GetAccountsAsync();
            // Snapshot taken before the prompt, so a newly added account can be told apart from
            // one already cached.
            var accountsBefore = accounts.ToList();
            // Always prompts without preselecting an account, so any user can sign in to be
            // checked.
            var result = await pca
                .AcquireTokenInteractive(scopes: mSAuthOptions.ApiScopes)
                .WithUseEmbeddedWebView(true).ExecuteAsync();
            var addedAccount = result.Account;
            if (addedAccount is not null)
            {
                var hadAccountBefore = accountsBefore.Select(a => a.HomeAccountId.ObjectId).Any(i => i == (addedAccount.HomeAccountId.ObjectId));
                // An account that was not cached before is removed again together with the login
                // cookie in the embedded browser. This leaves the existing session as it was.
                if (!hadAccountBefore)
                {
                    await pca.RemoveAsync(addedAccount);
                    Device.RemoveCookieFromEmbeddedBrowser("login.microsoftonline.com", "ESTSAUTH");
                }
            }
            return string.IsNullOrWhiteSpace(result?.Account?.Username) ? null : ParseUsername(result?.Account?.Username);
        }
        catch (System.Exception exc)
        {
            logger.LogError(exc, exc.Message);
            return null;
        }
    }

    private string ParseUsername(string usernameFull)
    {
        if (usernameFull is null)
            return null;
        return usernameFull.Split('@')[0];
    }
}
