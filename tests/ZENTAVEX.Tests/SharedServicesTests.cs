/*
 * Covers the shared MAUI services: prompts, the progress spinner, storage, per-platform permission
 * checks, REST token renewal and error envelopes, moving both REST clients to a new root, review
 * content, token expiry, embedded settings, the map layer menu and page routes. REST tests run
 * against local TestServers that count or record requests. UI tests drive the phone and answer its
 * dialogs.
 */
using System.Net;
using System.Text;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Maps;
using ZENTAVEX.Mobile.Maui;
using ZENTAVEX.Mobile.Maui.Controls;
using ZENTAVEX.Mobile.Maui.Helpers;
using ZENTAVEX.Mobile.Maui.Models;
using ZENTAVEX.Mobile.Maui.Services.Interfaces;
using ZENTAVEX.Models;

namespace ZENTAVEX.Tests;

public class SharedServicesTests
{
    [Theory]
    [InlineData("Ok", true)]
    [InlineData("Cancel", false)]
    public void ConfirmIsTrueOnlyForItsOkButton(string answer, bool confirmed)
    {
        using var run = new PhoneRun();
        var confirm = run.Service<IPromptService>().ShowConfirmAsync("Leave the page?", "Payment");
        run.Phone.Settle();
        Assert.Contains("alert 'Payment': Leave the page? [Ok | Cancel]", run.Phone.Shown);
        run.Phone.Answer(answer);
        Assert.Equal(confirmed, confirm.Result);
    }

    [Fact]
    public void SpinnerShowsItsMessageAndItsCancelButtonCancels()
    {
        using var run = new PhoneRun();
        var cancellation = new CancellationTokenSource();
        var token = cancellation.Token;
        var cancelled = false;
        // Passing a cancellation source, a cancel label and a callback gives a white spinner. The
        // first cancel tap both cancels the token and runs the callback, and a second tap must not
        // throw.
        var spinner = (ProgressSpinner)run.Service<IPromptService>().ShowProgressSpinner("Saving", cancellation, "Stop", () => cancelled = true);

        Assert.Contains("popup: ProgressSpinner Saving [Stop]", run.Phone.Shown);
        Assert.Equal(Colors.White, spinner.Color);
        run.Phone.TapCancel();
        Assert.True(token.IsCancellationRequested);
        Assert.True(cancelled);
        run.Phone.TapCancel();

        // With only a null message, the spinner is transparent and falls back to the "Cancel"
        // label.
        var bare = (ProgressSpinner)run.Service<IPromptService>().ShowProgressSpinner(null!);
        Assert.Equal(Colors.Transparent, bare.Color);
        Assert.Equal("Cancel", bare.CancelMessage);
    }

    [Fact]
    public void StorageIgnoresBlankKeysAndValues()
    {
        using var run = LibraryApp.Start(new PermissionStandIn(PermissionStatus.Granted));
        var storage = run.Service<IStorageService>();
        // Blank values and blank keys are ignored. The second call therefore leaves "abc" in
        // place, and the third stores nothing.
        run.Wait(storage.AddItemAsync("token", "abc"));
        run.Wait(storage.AddItemAsync("token", " "));
        run.Wait(storage.AddItemAsync(" ", "value"));

        Assert.Equal("abc", storage.GetItemAsync("token").Result);
        Assert.Null(storage.GetItemAsync(" ").Result);
        storage.DeleteItem("token");
        Assert.Null(storage.GetItemAsync("token").Result);
    }

    /// <summary>
    /// Android and iOS take the current status without requesting, so Granted passes and iOS Denied
    /// fails with no request. WinUI requests once whenever the status is not Granted. Where a
    /// dialog opens, it must be the settings alert, which the test answers with Cancel.
    /// </summary>
    [Theory]
    [InlineData("Android", PermissionStatus.Granted, PermissionStatus.Denied, true, 0)]
    [InlineData("WinUI", PermissionStatus.Denied, PermissionStatus.Granted, true, 1)]
    [InlineData("WinUI", PermissionStatus.Unknown, PermissionStatus.Denied, false, 1)]
    [InlineData("iOS", PermissionStatus.Denied, PermissionStatus.Granted, false, 0)]
    public void PermissionIsGrantedByItsStatusOrItsRequest(string platform, PermissionStatus status, PermissionStatus requestResult, bool granted, int requests)
    {
        var permissions = new PermissionStandIn(status, requestResult);
        using var run = LibraryApp.Start(permissions, platform: DevicePlatform.Create(platform));
        var check = run.Service<IPermissionsService>().CheckPermissionAsync<Permissions.Camera>("The camera takes the photo.");
        run.Phone.Settle();
        if (run.Phone.OpenDialog is not null)
        {
            Assert.Contains("alert '': The camera takes the photo. Please allow it in the settings. [Ok | Cancel]", run.Phone.Shown);
            run.Phone.Answer("Cancel");
        }

        Assert.Equal(granted, check.Result);
        Assert.Equal(requests, permissions.Requests);
    }

    /// <summary>
    /// Builds a bare container with logging and the REST services pointed at the given address,
    /// without starting the phone.
    /// </summary>
    private static IServiceProvider RestServices(string baseAddress)
    {
        var services = new ServiceCollection();
        services.AddLogging();
        services.AddRestService(new RestServiceOptions { BaseAddress = baseAddress });
        return services.BuildServiceProvider();
    }

    /// <summary>
    /// The server answers 401 for the first unauthorizedAnswers requests, then echoes the
    /// Authorization header. With one 401, token t1 is obtained and sent, the 401 renews it to t2,
    /// and the single retry succeeds with "Bearer t2", giving two requests and two renewals. With
    /// five 401s, still only two requests go out, the 401 is returned and the counter reaches 3.
    /// </summary>
    [Theory]
    [InlineData(1, HttpStatusCode.OK, 2)]
    [InlineData(5, HttpStatusCode.Unauthorized, 3)]
    public void RestServiceRenewsTheTokenAndRetriesOnceOnUnauthorized(int unauthorizedAnswers, HttpStatusCode finalStatus, int renewals)
    {
        var sent = 0;
        using var server = new TestServer(request =>
            (++sent <= unauthorizedAnswers ? 401 : 200, Encoding.UTF8.GetBytes($"{{\"statusCode\":200,\"payload\":\"{request.Headers["Authorization"]}\"}}")));
        var restService = RestServices(server.Url).GetRequiredService<IRestService>();
        var tokens = 0;
        restService.Init(auth => auth.Token == $"t{tokens}", () => Task.FromResult(new AuthResult { Token = $"t{++tokens}" }));

        var response = restService.Get("bills").Result;

        Assert.Equal(finalStatus, response.StatusCode);
        Assert.Equal(2, sent);
        Assert.Equal(renewals, tokens);
        if (finalStatus == HttpStatusCode.OK)
            Assert.Equal("Bearer t2", restService.DeserializeAsync<DataResponse<string>>(response).Result.Payload);
    }

    /// <summary>
    /// A plain-text 500 body is wrapped in an envelope with status 1000 and the body as its
    /// message. A JSON envelope in the body is read as it stands, its own status and message
    /// included.
    /// </summary>
    [Theory]
    [InlineData("Service down", 1000, "Service down")]
    [InlineData("{\"statusCode\":503,\"statusMessage\":\"Try later\",\"transactionId\":\"x1\",\"payload\":\"text\"}", 503, "Try later")]
    public void RestServiceFallsBackToAnEnvelopeForAnUnreadableError(string body, int statusCode, string message)
    {
        using var server = new TestServer(_ => (500, Encoding.UTF8.GetBytes(body)));
        var restService = RestServices(server.Url).GetRequiredService<IRestService>();
        restService.Init(_ => true, () => Task.FromResult(new AuthResult()));

        var response = restService.Get<DataResponse<int>>("bills").Result;

        Assert.Equal(statusCode, response.StatusCode);
        Assert.Equal(message, response.StatusMessage);
    }

    [Fact]
    public void RestServiceHelperMovesBothServicesToTheNewRoot()
    {
        var paths = new List<string>();
        using var oldServer = new TestServer(_ => (404, []));
        using var newServer = new TestServer(request =>
        {
            lock (paths)
                paths.Add(request.Url!.AbsolutePath);
            return (200, Encoding.UTF8.GetBytes("{\"StatusCode\":200,\"Payload\":true}"));
        });
        var services = RestServices(oldServer.Url);
        var restService = services.GetRequiredService<IRestService>();
        restService.Init(_ => true, () => Task.FromResult(new AuthResult()));

        // SetBaseUrl must move both the token-carrying and the tokenless client. The recorded
        // paths show both requests reached the new root under its api prefix, while the old server
        // only ever answers 404.
        services.GetRequiredService<IRestServiceHelper>().SetBaseUrl(newServer.Url + "api/");

        Assert.True(services.GetRequiredService<ITokenlessRestService>().Post<DataResponse<bool>>("log", new { }).Result.Payload);
        Assert.True(restService.Post<DataResponse<bool>>("bills", new { }).Result.Payload);
        Assert.Equal(["/api/log", "/api/bills"], paths);
    }

    /// <summary>
    /// Returns the given load results one per call, in order, and counts how often ViewContent
    /// runs.
    /// </summary>
    private sealed class Statement(params bool[] loads) : ReviewContent
    {
        private int load;
        public int Views { get; private set; }
        public override Task<bool> LoadContent() => Task.FromResult(loads[load++]);
        public override Task ViewContent()
        {
            Views++;
            return Task.CompletedTask;
        }
    }

    [Fact]
    public void ReviewContentLoadsUntilLoadedThenViews()
    {
        // The first check loads false and stays unloaded, and the second loads true. Only the
        // third check, once loaded, views the content instead of loading again, and IsLoading is
        // clear afterwards.
        var statement = new Statement(false, true);
        var check = (IAsyncRelayCommand)statement.CheckContentCommand;
        check.ExecuteAsync(null).Wait();
        Assert.False(statement.IsLoaded);
        check.ExecuteAsync(null).Wait();
        Assert.True(statement.IsLoaded);
        Assert.Equal(0, statement.Views);
        check.ExecuteAsync(null).Wait();
        Assert.Equal(1, statement.Views);
        Assert.False(statement.IsLoading);
    }

    /// <summary>
    /// A token counts as valid only with more than five minutes left: six minutes passes, four
    /// fails, and a null result fails.
    /// </summary>
    [Theory]
    [InlineData(6, true)]
    [InlineData(4, false)]
    [InlineData(null, false)]
    public void TokenIsValidOnlyMoreThanFiveMinutesBeforeExpiry(int? minutesLeft, bool valid)
    {
        using var run = new PhoneRun();
        var services = new ServiceCollection();
        services.AddLogging();
        services.AddMSAuthService(new MSAuthOptions { ClientID = Guid.NewGuid().ToString(), AppId = "app", RedirectUri = "msal://auth", ApiScopes = ["Files.Read"] });
        var auth = services.BuildServiceProvider().GetRequiredService<IMSAuthService>();

        var result = minutesLeft is null ? null : new AuthResult { ExpiresOn = DateTimeOffset.UtcNow.AddMinutes(minutesLeft.Value) };
        Assert.Equal(valid, auth.ValidateToken(result!));
    }

    [Fact]
    public void JsonSettingsMustBeEmbeddedInTheAssembly()
    {
        // Given an assembly without the embedded settings file, UseJsonSettings throws
        // FileNotFoundException instead of carrying on without settings.
        Assert.Throws<FileNotFoundException>(() => StartupExtensions.UseJsonSettings(MauiApp.CreateBuilder(), typeof(SharedServicesTests).Assembly));
    }

    [Fact]
    public void MapLayerMenuLoadsWithStreetSelected()
    {
        using var run = new PhoneRun();
        var menu = new MapLayerMenu();
        Assert.Equal(MapType.Street, menu.MapTypeSelection);
        Assert.Contains(((IVisualTreeElement)menu).GetVisualTreeDescendants().OfType<Label>(), l => l.Text == "Satellite");
    }

    public class RoutedPage : ContentPage;
    public class ShellDeclaredPage : ContentPage;

    [Fact]
    public void PageRoutesAreRegisteredUnlessTheShellDeclaresThem()
    {
        using var run = LibraryApp.Start(new PermissionStandIn(PermissionStatus.Granted));
        // Routes are registered for pages from the given assembly, except the types listed as
        // declared by the shell. RoutedPage can therefore be reached by name, while navigating to
        // ShellDeclaredPage fails.
        StartupExtensions.AddPageRoutes(typeof(SharedServicesTests).Assembly, [typeof(ShellDeclaredPage)]);

        run.Wait(Shell.Current.GoToAsync(nameof(RoutedPage)));
        Assert.IsType<RoutedPage>(Shell.Current.CurrentPage);
        Assert.ThrowsAny<Exception>(() => run.Wait(Shell.Current.GoToAsync(nameof(ShellDeclaredPage))));
    }
}
