/*
 * Drives the main page's web view to check how the portal reacts to navigation. The first
 * navigation result picks between the portal and an offline notice. Tapped links are sorted into
 * in-app loads, cancelled loads, the system browser, the dialer, email and maps. The strings
 * recorded in Phone.Shown and the open dialog's buttons are the observable outcome.
 */
using System.Globalization;
using StandInPhone;
using ZENTAVEX.Mobile.BRIMELIN;

namespace ZENTAVEX.Tests;

public class PortalTests
{
    [Theory]
    [InlineData(WebNavigationResult.Success, "portal")]
    [InlineData(WebNavigationResult.Failure, "notice: No network connection")]
    public void FirstNavigationDecidesBetweenPortalAndOfflineNoticeAndLaterOnesLeaveIt(WebNavigationResult first, string shown)
    {
        using var run = new PhoneRun();
        var page = run.Service<MainPage>();
        Phone.SendNavigatedTo(page);
        Assert.Equal("splash", run.Phone.Screen(page));

        IWebView webView = page.FindByName<WebView>("webView");
        webView.Navigated(WebNavigationEvent.NewPage, "https://www.gasutility.example/Login", first);
        Assert.StartsWith(shown, run.Phone.Screen(page));

        // Only the first navigation decides the screen. The second uses the opposite result, and
        // the screen must stay as it was.
        var later = first == WebNavigationResult.Success ? WebNavigationResult.Failure : WebNavigationResult.Success;
        webView.Navigated(WebNavigationEvent.NewPage, "https://www.gasutility.example/Account", later);
        Assert.StartsWith(shown, run.Phone.Screen(page));
    }

    [Theory]
    [InlineData("https://www.gasutility.example/Account", false, false)]
    [InlineData("https://www.paypal.com/checkoutnow", false, false)]
    [InlineData("about:blank", true, false)]
    [InlineData("https://www.example.org/rates", true, true)]
    public void PortalAndAllowedAddressesLoadInTheAppOthersAreCancelled(string url, bool cancelled, bool openedInBrowser)
    {
        using var run = new PhoneRun();
        // Each address is tapped twice. A cancelled link records a cancellation for both taps, yet
        // an outside web address reaches the system browser only once, and portal and checkout
        // addresses are neither cancelled nor opened outside.
        run.Phone.Tap(url);
        run.Phone.Tap(url);

        Assert.Equal(cancelled ? 2 : 0, run.Phone.Shown.Count(s => s == $"navigation cancelled: {url}"));
        Assert.Equal(openedInBrowser ? 1 : 0, run.Phone.Shown.Count(s => s == $"system browser opened: {url}"));
    }

    [Theory]
    [InlineData("5551234567", true)]
    [InlineData("X", false)]
    public void TelephoneLinkAsksThenDialsTheChosenNumber(string answer, bool dialled)
    {
        using var run = new PhoneRun();
        run.Phone.Tap("tel:5551234567");
        // The action sheet offers the number itself plus "X" as the cancel choice. Only picking
        // the number opens the dialer.
        Assert.Equal(["5551234567", "X"], run.Phone.OpenDialog!.Buttons);

        run.Phone.Answer(answer);
        Assert.Equal(dialled, run.Phone.Shown.Contains("dialer opened: 5551234567"));
    }

    /// <summary>
    /// The percent-encoded address is decoded and its query dropped, so both cases offer the same
    /// plain address.
    /// </summary>
    [Theory]
    [InlineData("mailto:help@gasutility.example")]
    [InlineData("mailto:help%40gasutility.example?subject=Bill%20question")]
    public void MailtoLinkAsksThenComposesToTheAddress(string url)
    {
        using var run = new PhoneRun();
        run.Phone.Tap(url);
        Assert.Equal(["help@gasutility.example", "Cancel"], run.Phone.OpenDialog!.Buttons);

        run.Phone.Answer("help@gasutility.example");
        Assert.Contains("email composed to: help@gasutility.example", run.Phone.Shown);
    }

    /// <summary>
    /// Coordinates are read after the @ sign, from a plain or percent-encoded comma list, and
    /// printed without trailing zeros, so 36.1540 shows as 36.154. A link with no coordinates opens
    /// no map. In every case the web view's own navigation is cancelled.
    /// </summary>
    [Theory]
    [InlineData("comgooglemaps://www.google.com/maps/place/@36.1540,-95.9928,15z/data", "maps opened: 36.154, -95.9928 (Driving)")]
    [InlineData("comgooglemapsurl://www.google.com/maps/dir/Home/@36.1540%2C-95.9928%2C12z/", "maps opened: 36.154, -95.9928 (Driving)")]
    [InlineData("comgooglemaps://www.google.com/maps/search/gas+office", null)]
    public void MapsLinkOpensItsCoordinatesInDrivingMode(string url, string? opened)
    {
        using var run = new PhoneRun();
        run.Phone.Tap(url);
        Assert.Equal(opened, run.Phone.Shown.SingleOrDefault(s => s.StartsWith("maps opened")));
        Assert.Contains($"navigation cancelled: {url}", run.Phone.Shown);
    }

    [Fact]
    public void MapsLinkOpensItsCoordinatesWhateverThePhonesCulture()
    {
        using var run = new PhoneRun();
        // This culture uses a comma as the decimal separator, so the tap checks that coordinates
        // are parsed independently of culture. The finally block restores the culture, since test
        // parallelization is disabled and later tests share this thread's state.
        CultureInfo.CurrentCulture = new CultureInfo("nl-NL");
        try
        {
            run.Phone.Tap("comgooglemaps://www.google.com/maps/place/@36.1540,-95.9928,15z/data");
        }
        finally
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }
        Assert.Contains("maps opened: 36.154, -95.9928 (Driving)", run.Phone.Shown);
    }

    [Fact]
    public void PageInitialisesOnceWhenNavigatedToAgain()
    {
        using var run = new PhoneRun();
        // A second NavigatedTo must not set the page up again. A repeated setup would show up here
        // as two action sheets for one tap.
        Phone.SendNavigatedTo(run.Phone.Window.Page!);
        run.Phone.Tap("tel:5551234567");
        Assert.Single(run.Phone.Shown, s => s.StartsWith("action sheet"));
    }
}
