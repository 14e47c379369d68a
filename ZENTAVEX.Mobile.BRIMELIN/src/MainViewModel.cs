/*
 * Sits between a WebView and the device: it watches every navigation and sends phone, mail, Google
 * Maps, blob and PDF links to device services. Other addresses load in the app only if they are on
 * an allowed list, and the rest open in the system browser. It also tracks whether the first page
 * load succeeded, with a two-minute fallback. WebView must be assigned before InitAsync runs,
 * because InitAsync subscribes to its events. openingUrlInBrowser is shared by OpenUrlInBrowser
 * and OnNavigatingAsync, so the navigation echoed back after an external launch is cancelled once.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using ZENTAVEX.Mobile.BRIMELIN.Resources.Strings;
using ZENTAVEX.Mobile.BRIMELIN.Services.Interfaces;
using ZENTAVEX.Mobile.Maui.MVVM;
using ZENTAVEX.Mobile.Maui.Services.Interfaces;
using System.Globalization;
using System.Web;

namespace ZENTAVEX.Mobile.BRIMELIN;

public partial class MainViewModel : ObservableObject, IInitViewModel
{
    private readonly IPromptService       promptService;
    private readonly ISnackBarService     snackBarService;
    private readonly IFileService         fileService;

    private const string comTypeTelephone = "tel:";
    private const string comTypeEmail     = "mailto:";
    private const string comTypeGoogleMap1 = "comgooglemaps://";
    private const string comTypeGoogleMap2 = "comgooglemapsurl://";
    private const string comTypeFile      = "blob:"  ;
    /// <summary>
    /// Holds the URL last passed to the system browser. The next navigation to exactly this URL is
    /// cancelled and the field is cleared, so the match happens only once.
    /// </summary>
    private string                    openingUrlInBrowser;
    public WebView                    WebView;

    [ObservableProperty]
    private bool                siteLoaded;
    /// <summary>
    /// Starts true and is cleared by whichever comes first: the first Navigated event or the
    /// Timeout delay.
    /// </summary>
    [ObservableProperty]
    private bool                waitingForLoad = true;

    public MainViewModel
    (
        IPromptService   promptService,
        ISnackBarService snackBarService,
        IFileService     fileService
    )
    {
        this.promptService   = promptService;
        this.snackBarService = snackBarService;
        this.fileService     = fileService;
    }

    /// <summary>
    /// The returned task finishes only after the two-minute Timeout, not when the page loads.
    /// </summary>
    public async Task InitAsync()
    {
        WebView.Navigated  += OnNavigatedAsync;
        WebView.Navigating += OnNavigatingAsync;

        await Timeout();
    }

    /// <summary>
    /// Returns true when the URL was handed to a device service, which tells callers to keep the
    /// WebView from loading it. A PDF is downloaded only when its address is also allowed in the
    /// app; any other PDF returns false.
    /// </summary>
    public async Task<bool> DidInterceptUrlAsync( string url )
    {
        if( url.StartsWith( comTypeTelephone ) )
        {
            await HandleTelephoneAsync( url );
            return true;
        }

        if( url.StartsWith( comTypeEmail ) )
        {
            await HandleEmailAsync( url );
            return true;
        }

        if( url.StartsWith( comTypeGoogleMap1 ) || url.StartsWith( comTypeGoogleMap2 ) )
        {
            await HandleGoogleMap( url );
            return true;
        }

        if( url.StartsWith( comTypeFile ) )
        {
            await fileService.DownloadFileFromBlobAsync( WebView, url );
            return true;
        }

        if( url.EndsWith( ".pdf" ) && IsUrlAllowedInApp( url ) )
        {
            await fileService.DownloadFileFromUrlAsync( url );
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only the first completed navigation counts. A failed first load clears WaitingForLoad but
    /// leaves SiteLoaded false.
    /// </summary>
    private void OnNavigatedAsync( object? sender, WebNavigatedEventArgs e )
    {
        if( WaitingForLoad )
        {
            if( e.Result == WebNavigationResult.Success )
            {
                SiteLoaded = true;
            }

            WaitingForLoad = false;
        }
    }

    private async void OnNavigatingAsync( object? sender, WebNavigatingEventArgs e )
    {
        if( openingUrlInBrowser is not null && string.Equals( e.Url, openingUrlInBrowser ) )
        {
            openingUrlInBrowser = null;
            e.Cancel            = true;
            return;
        }

        // Cancelled by default, so blocked and intercepted URLs never load. Only the allowed
        // branch below re-enables the navigation.
        e.Cancel = true;

        if( !IsUrlBlocked( e.Url ) && !await DidInterceptUrlAsync( e.Url ) )
        {
            if( IsUrlAllowedInApp( e.Url ) )
            {
                e.Cancel = false;
            }
            else
            {
                await OpenUrlInBrowser( e.Url );
            }
        }
    }

    private async Task HandleGoogleMap( string url )
    {
        // Example: a decoded link containing "@52.1,4.3,15z/data" gives start at '@' and end 12 in
        // fromAt. The substring becomes "52.1,4.3,15", so latitude is 52.1 and longitude 4.3. If
        // there is no '@', no "z/", or a parse fails, nothing opens.
        url = HttpUtility.UrlDecode( url );
        int start   = url.IndexOf( '@' );
        if( start > 0 )
        {
            var    separator = "z/";
            string fromAt    = url.Substring( start, url.Length - start );
            int    end       = fromAt.IndexOf( separator );
            if( end > 0 )
            {
                string[] coordinates = url.Substring( start + 1, end - 1 ).Split( ',' );
                // The link always writes the coordinates with a dot, whatever the phone's culture.
                if( coordinates.Count( ) >= 2 && double.TryParse( coordinates[ 0 ], CultureInfo.InvariantCulture, out var latitude ) && double.TryParse( coordinates[ 1 ], CultureInfo.InvariantCulture, out var longitude ) )
                {
                    await HandleMapAsync( url, latitude, longitude );
                }
            }
        }
    }

    /// <summary>
    /// Any failure of the platform map launch falls back to opening the decoded link in the
    /// browser.
    /// </summary>
    private async Task HandleMapAsync( string url, double latitude, double longitude )
    {
        try
        {
            var mapOptions = new MapLaunchOptions
            {
                NavigationMode = NavigationMode.Driving
            };
            await Map.Default.OpenAsync( latitude: latitude, longitude: longitude, options: mapOptions );
        }
        catch
        {
            await OpenUrlInBrowser( url );
        }
    }

    private async Task HandleTelephoneAsync( string url )
    {
        if( PhoneDialer.Default.IsSupported )
        {
            // The text after "tel:" becomes both the number and the only action-sheet choice, so
            // the dialer opens only when the user picks it. Devices without a dialer ignore the
            // link.
            var phoneNumber = url.Substring( comTypeTelephone.Length, url.Length - comTypeTelephone.Length );
            var option = await promptService.ShowActionSheetAsync(
                            string.Empty, "X", null, phoneNumber );

            if( option == phoneNumber )
            {
                PhoneDialer.Default.Open( phoneNumber );
            }
        }
    }

    private async Task HandleEmailAsync( string url )
    {
        if( Email.Default.IsComposeSupported )
        {
            // The address ends where the query (subject, body) begins, and is percent-decoded.
            var email = Uri.UnescapeDataString( url.Substring( comTypeEmail.Length, url.Length - comTypeEmail.Length ).Split( '?' )[0] );
            // Same confirmation pattern as the telephone case: the message is composed only if the
            // address itself is chosen.
            var option = await promptService.ShowActionSheetAsync(
                            string.Empty, AppResources.interceptConfirmationCancel, null, email );

            if( option == email )
            {
                var message = new EmailMessage
                {
                    To = new List<string> { email },
                };
                await Email.Default.ComposeAsync( message );
            }
        }
    }

    private static bool IsUrlAllowedInApp( string url )
    {
        return url.StartsWith( Constants.WebUrl ) || Constants.AllowedInAppUrls.Any( a => url.StartsWith( a ) );
    }

    private bool IsUrlBlocked( string url )
    {
        if( Constants.BlockedUrls.Any( a => url.StartsWith( a ) ) )
        {
            return true;
        }

        return false;
    }

    private async Task<bool> OpenUrlInBrowser( string url )
    {
        try
        {
            // Set before launching so the WebView's echoed navigation is recognised. It stays set
            // if the launch throws, in which case the method returns false.
            openingUrlInBrowser = url;
            await Browser.Default.OpenAsync( url, BrowserLaunchMode.SystemPreferred );
            return true;
        }
        catch( Exception )
        {
            return false;
        }
    }

    private async Task Timeout()
    {
        // Fallback so the waiting state ends even if no Navigated event ever fires.
        await Task.Delay( 120000 ); // 2 minutes
        WaitingForLoad = false;
    }
}
