using System.Globalization;

namespace ZENTAVEX.Tests;

public class PortalTests
{
    [Fact]
    public void MapsLinkOpensItsCoordinatesWhateverThePhonesCulture()
    {
        using var run = new PhoneRun();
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
}
