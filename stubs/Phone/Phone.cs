// The stand-in phone: does Android's part in starting the app (platform services, UI thread,
// window, start event, NavigatedTo) and shows what the screen shows and what the phone does.
using System.Reflection;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.LifecycleEvents;
using Microsoft.Maui.Platform;
using ZENTAVEX.Mobile.BRIMELIN;
using ZENTAVEX.Mobile.Maui.Services.Interfaces;

namespace StandInPhone;

public sealed class Phone : IDisposable
{
    private readonly Action<string>? output;
    private string? lastScreen;

    public Phone(string folder, Action<string>? output = null)
    {
        Folder = Directory.CreateDirectory(folder).FullName;
        this.output = output;
    }

    public string Folder { get; }
    public List<string> Shown { get; } = new();
    public PhoneDispatcher Dispatcher { get; private set; } = null!;
    public MauiApp App { get; private set; } = null!;
    public Window Window { get; private set; } = null!;
    public PhoneBrowser? MainBrowser { get; internal set; }
    public Dialog? OpenDialog { get; private set; }

    /// <summary>
    /// Blobs the page holds: blob URL to the value its download gives (a data URL).
    /// </summary>
    public Dictionary<string, string> Blobs { get; } = new();

    /// <summary>
    /// Files the user will choose at the next pick.
    /// </summary>
    public Queue<string> Picks { get; } = new();

    public record Dialog(string Kind, string[] Buttons, TaskCompletionSource<string?> Choice);

    public void Show(string text)
    {
        lock (Shown)
            Shown.Add(text);
        output?.Invoke(text);
    }

    /// <summary>
    /// The platform the phone reports; Android unless a test sets another before Start.
    /// </summary>
    public DevicePlatform Platform { get; set; } = DevicePlatform.Android;

    /// <summary>
    /// Installs the phone, starts the app (the BRIMELIN app unless another is given) and sends the
    /// page its NavigatedTo; the app's logging goes to <paramref name="loggingApiUrl"/> when given.
    /// </summary>
    public void Start(string? loggingApiUrl = null, Func<MauiApp>? createApp = null)
    {
        Dispatcher = new PhoneDispatcher();
        DispatcherProvider.SetCurrent(Dispatcher);
        Essentials.Install(this);
        Popup.Opened += OnPopupOpened;
        Popup.Closed += OnPopupClosed;
        Snackbar.Shown += OnSnackbarShown;

        App = (createApp ?? MauiProgram.CreateMauiApp)();
        if (loggingApiUrl is not null)
            App.Services.GetRequiredService<ITokenlessRestService>().SetBaseUrl(loggingApiUrl);
        App.Services.GetRequiredService<ILifecycleEventService>()
            .InvokeEvents<Action>(nameof(ZENTAVEX.Mobile.Maui.Helpers.LifecycleHelper.LifecycleHelper.OnStartup), action => action());

        var context = new MauiContext(new PhoneServices(App.Services, this));
        var application = App.Services.GetRequiredService<IApplication>();
        Window = (Window)application.CreateWindow(new ActivationState(context));
        new object().SetWindowHandler(Window, context);
        ((IWindow)Window).Created();
        ((IWindow)Window).Activated();
        SendNavigatedTo(Window.Page!);
        ShowScreen();

        Dispatcher.Run(TimeSpan.FromSeconds(15), TimeSpan.FromSeconds(15), () => MainBrowser is null || MainBrowser.Loaded);
        Settle();
    }

    public static void SendNavigatedTo(Page page)
    {
        var args = (NavigatedToEventArgs)typeof(NavigatedToEventArgs)
            .GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic)
            .First(c => c.GetParameters().Length == 2)
            .Invoke([null, NavigationType.Replace]);
        typeof(Page).GetMethod("SendNavigatedTo", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(page, [args]);
    }

    /// <summary>
    /// Runs the UI thread until the app waits for the user, then shows the screen.
    /// </summary>
    public void Settle()
    {
        Dispatcher.Run(TimeSpan.FromMilliseconds(500), TimeSpan.FromSeconds(3), () => OpenDialog is not null);
        ShowScreen();
    }

    /// <summary>
    /// The user taps a link in the portal.
    /// </summary>
    public void Tap(string url)
    {
        MainBrowser!.Navigate(url);
        Settle();
    }

    /// <summary>
    /// The user answers the open dialog with one of its buttons; any other answer dismisses it.
    /// </summary>
    public void Answer(string button)
    {
        var dialog = OpenDialog ?? throw new InvalidOperationException("No dialog is open.");
        OpenDialog = null;
        dialog.Choice.SetResult(dialog.Buttons.Contains(button) ? button : null);
        Settle();
    }

    /// <summary>
    /// The user taps the Cancel button of the popup on top.
    /// </summary>
    public void TapCancel()
    {
        var popup = Popup.Open.LastOrDefault() ?? throw new InvalidOperationException("No popup is open.");
        var button = ((IVisualTreeElement)popup).GetVisualTreeDescendants().OfType<Button>().First(b => b.IsVisible);
        ((IButton)button).Clicked();
        Settle();
    }

    public void AddBlob(string url, string mimeType, string file)
    {
        Blobs[url] = $"data:{mimeType};base64,{Convert.ToBase64String(File.ReadAllBytes(file))}";
    }

    /// <summary>
    /// Ends the app with an exception that nothing handles.
    /// </summary>
    public void Crash()
    {
        Dispatcher.Dispatch(() => throw new InvalidOperationException("Crash requested on the stand-in phone"));
        Dispatcher.Run(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
    }

    internal Task<string?> ShowActionSheet(ActionSheetArguments args)
    {
        var buttons = args.Buttons.Append(args.Destruction).Append(args.Cancel).OfType<string>().ToArray();
        Show($"action sheet '{args.Title}': {string.Join(" | ", buttons)}");
        OpenDialog = new Dialog("action sheet", buttons, new TaskCompletionSource<string?>());
        return OpenDialog.Choice.Task.ContinueWith(t => t.Result ?? args.Cancel, TaskScheduler.FromCurrentSynchronizationContext());
    }

    internal Task<bool> ShowAlert(AlertArguments args)
    {
        var buttons = new[] { args.Accept, args.Cancel }.OfType<string>().ToArray();
        Show($"alert '{args.Title}': {args.Message} [{string.Join(" | ", buttons)}]");
        OpenDialog = new Dialog("alert", buttons, new TaskCompletionSource<string?>());
        return OpenDialog.Choice.Task.ContinueWith(t => t.Result is not null && t.Result == args.Accept, TaskScheduler.FromCurrentSynchronizationContext());
    }

    /// <summary>
    /// The topmost view of the page that is visible: the splash, the portal or the offline notice.
    /// </summary>
    public string Screen(Page? page = null)
    {
        var top = ((page ?? Window.Page) as ContentPage)?.Content is Layout layout ? layout.Children.OfType<View>().LastOrDefault(v => v.IsVisible) : null;
        return top switch
        {
            WebView { Source: HtmlWebViewSource } => "splash",
            WebView => $"portal ({MainBrowser?.Url})",
            Label { FormattedText: not null } label => $"notice: {string.Concat(label.FormattedText.Spans.Select(s => s.Text))}",
            Label label => $"notice: {label.Text}",
            _ => "blank"
        };
    }

    private void ShowScreen()
    {
        var screen = Screen();
        if (screen != lastScreen)
            Show($"screen: {screen}");
        lastScreen = screen;
    }

    private void OnPopupOpened(object? sender, Popup popup)
    {
        var texts = ((IVisualTreeElement)popup).GetVisualTreeDescendants().OfType<VisualElement>().Where(v => v.IsVisible)
            .Select(v => v switch { Label l => l.Text, Button b => $"[{b.Text}]", _ => null })
            .Where(t => !string.IsNullOrEmpty(t));
        Show($"popup: {popup.GetType().Name} {string.Join(" ", texts)}".TrimEnd());
    }

    private void OnPopupClosed(object? sender, Popup popup) => Show($"popup closed: {popup.GetType().Name}");

    private void OnSnackbarShown(object? sender, ISnackbar snackbar) =>
        Show($"snack bar: {snackbar.Text} [{snackbar.ActionButtonText}] ({snackbar.VisualOptions.BackgroundColor.ToArgbHex()})");

    public void Dispose()
    {
        Popup.Opened -= OnPopupOpened;
        Popup.Closed -= OnPopupClosed;
        Snackbar.Shown -= OnSnackbarShown;
        foreach (var popup in Popup.Open.ToList())
            popup.CloseAsync();
    }
}
