/*
 * Gives the token-bearing and tokenless REST clients one API root by forwarding a single URL to
 * both.
 */
using ZENTAVEX.Mobile.Maui.Services.Interfaces;

namespace ZENTAVEX.Mobile.Maui.Helpers;

/// <summary>
/// Moves both registered REST services to another API root.
/// </summary>
public class RestServiceHelper : IRestServiceHelper
{
    private readonly IRestService restService;
    private readonly ITokenlessRestService tokenlessRestService;

    public RestServiceHelper(IRestService restService, ITokenlessRestService tokenlessRestService)
    {
        this.restService = restService;
        this.tokenlessRestService = tokenlessRestService;
    }

    public void SetBaseUrl(string url)
    {
        // Both clients are updated in sequence, so neither points elsewhere unless SetBaseUrl is
        // called.
        restService.SetBaseUrl(url);
        tokenlessRestService.SetBaseUrl(url);
    }
}
