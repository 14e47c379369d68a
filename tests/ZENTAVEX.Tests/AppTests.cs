using ZENTAVEX.Mobile.BRIMELIN;

namespace ZENTAVEX.Tests;

public class AppTests
{
    [Fact]
    public void StartShowsMainPageWithItsViewModelAndTheSplash()
    {
        using var run = new PhoneRun();
        var page = Assert.IsType<MainPage>(run.Phone.Window.Page);
        var viewModel = Assert.IsType<MainViewModel>(page.BindingContext);
        Assert.Same(page.FindByName<WebView>("webView"), viewModel.WebView);
        // Only the first screen line is checked, so the splash must come before any other screen.
        Assert.Equal("screen: splash", run.Phone.Shown.First(s => s.StartsWith("screen:")));
        Assert.Equal("notice: No network connection. Please check your connection and try again, or visit https://www.gasutility.example", run.Phone.Screen());
    }
}
