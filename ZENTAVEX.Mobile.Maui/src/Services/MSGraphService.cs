namespace ZENTAVEX.Mobile.Maui.Services;

using Microsoft.Graph;
using Microsoft.Graph.Models;
using Microsoft.Identity.Client;
using ZENTAVEX.Mobile.Maui.Helpers;
using ZENTAVEX.Mobile.Maui.Models;
using ZENTAVEX.Mobile.Maui.Services.Interfaces;

/// <summary>
/// Service for accessing Microsoft Graph API to retrieve OneDrive files and folders.
/// </summary>
public class MSGraphService : IMSGraphService
{
    private readonly IPublicClientApplication pca;

    public MSGraphService(MSAuthOptionsFactory mSAuthOptionsFactory)
    {
        MSAuthOptions mSAuthOptions = mSAuthOptionsFactory.MSAuthOptions;
        // This service keeps its own client application, built from the same options; tokens are
        // taken from its account cache without prompting.
        pca = MSGraphHelper.CreatePCA(mSAuthOptions);
    }

    /// <summary>
    /// Retrieves a list of DriveItems representing the files and folders in the root of the user's OneDrive.
    /// </summary>
    /// <returns>A list of DriveItems with the following properties:<br/>
    /// - Id<br/>
    /// - Name<br/>
    /// - WebUrl<br/>
    /// - Folder<br/>
    /// - File</returns>
    public async Task<List<DriveItem>> GetOneDriveRootFilesAsync()
    {
        using var client = await GetClientAsync();
        // The drive id is fetched on every call, which adds a round trip before listing. A null
        // response leaves the id null.
        var driveid = (await client.Me.Drive.GetAsync())?.Id;
        // "root" is the Graph alias for the drive's top folder.
        var result = await client.Drives[driveid].Items["root"].Children.GetAsync();
        return result?.Value;
    }

    /// <summary>
    /// Retrieves a list of DriveItems representing the files and folders in the specified folder of the user's OneDrive.
    /// </summary>
    /// <param name="itemId">The Id of the Onedrive folder to retrieve children from.</param>
    /// <returns>A list of DriveItems with the following properties:<br/>
    /// - Id<br/>
    /// - Name<br/>
    /// - WebUrl<br/>
    /// - Folder<br/>
    /// - File</returns>
    public async Task<List<DriveItem>> GetOneDriveFilesFromFolderAsync(string itemId)
    {
        using var client = await GetClientAsync();
        var driveid = (await client.Me.Drive.GetAsync())?.Id;
        var result = await client.Drives[driveid].Items[itemId].Children.GetAsync();
        return result?.Value;
    }

    private async Task<GraphServiceClient> GetClientAsync()
    {
        // A new Graph client is built per call, and the caller disposes it. The bearer provider asks
        // the silent token provider for a token on each request, so no interactive prompt happens here.
        MSGraphSilentTokenProvider silentTokenProvider = new MSGraphSilentTokenProvider(pca);
        var authProvider = new Microsoft.Kiota.Abstractions.Authentication.BaseBearerTokenAuthenticationProvider(silentTokenProvider);
        return new GraphServiceClient(authProvider);
    }
}
