// Stand-ins for the phone's native views: the window, the page and the WebView get handlers whose
// platform views are plain objects, and the WebView's platform view is the phone's browser.
using System.Text.RegularExpressions;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace StandInPhone;

/// <summary>
/// Answers the handler factory and the dialog delegates for the window, and passes everything
/// else to the app's own services.
/// </summary>
internal sealed class PhoneServices(IServiceProvider app, Phone phone) : IKeyedServiceProvider
{
    private readonly PhoneHandlersFactory handlers = new(phone);

    public object? GetService(Type serviceType) => serviceType == typeof(IMauiHandlersFactory) ? handlers : app.GetService(serviceType);

    public object? GetKeyedService(Type serviceType, object? serviceKey) => serviceKey switch
    {
        "Microsoft.Maui.Controls.DisplayActionSheet" => (Func<Page, ActionSheetArguments, Task<string?>>)((page, args) => phone.ShowActionSheet(args)),
        "Microsoft.Maui.Controls.DisplayAlert" => (Func<Page, AlertArguments, Task<bool>>)((page, args) => phone.ShowAlert(args)),
        _ => (app as IKeyedServiceProvider)?.GetKeyedService(serviceType, serviceKey)
    };

    public object GetRequiredKeyedService(Type serviceType, object? serviceKey) =>
        GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException($"No {serviceType} under {serviceKey}.");
}

internal sealed class PhoneHandlersFactory(Phone phone) : IMauiHandlersFactory
{
    public IElementHandler? GetHandler(Type type) => type switch
    {
        _ when typeof(IWindow).IsAssignableFrom(type) => new PhoneWindowHandler(),
        _ when typeof(Page).IsAssignableFrom(type) => new PhonePageHandler(),
        _ when typeof(IWebView).IsAssignableFrom(type) => new PhoneWebViewHandler(phone),
        _ => null
    };

    public IElementHandler? GetHandler<T>() where T : IElement => GetHandler(typeof(T));

    public Type? GetHandlerType(Type iview) => GetHandler(iview)?.GetType();

    public IMauiHandlersCollection GetCollection() => throw new NotSupportedException();

    public object? GetService(Type serviceType) => GetHandler(serviceType);
}

internal sealed class PhoneWindowHandler : WindowHandler
{
    private static readonly PropertyMapper<IWindow, IWindowHandler> PhoneMapper = new(Mapper)
    {
        [nameof(IWindow.Content)] = (handler, window) => window.Content?.ToHandler(handler.MauiContext!)
    };

    public PhoneWindowHandler() : base(PhoneMapper)
    {
    }

    protected override object CreatePlatformElement() => new object();
}

/// <summary>
/// The page's native view shows its WebViews through the phone's browser.
/// </summary>
internal sealed class PhonePageHandler : PageHandler
{
    private static readonly PropertyMapper<IContentView, IPageHandler> PhoneMapper = new(Mapper)
    {
        [nameof(IContentView.Content)] = (handler, page) =>
        {
            foreach (var webView in ((IVisualTreeElement)page).GetVisualTreeDescendants().OfType<WebView>())
                webView.ToHandler(handler.MauiContext!);
        }
    };

    public PhonePageHandler() : base(PhoneMapper)
    {
    }

    protected override object CreatePlatformView() => new object();
}

internal sealed class PhoneWebViewHandler(Phone phone) : WebViewHandler(PhoneMapper, PhoneCommands)
{
    private static readonly PropertyMapper<IWebView, IWebViewHandler> PhoneMapper = new(Mapper)
    {
        [nameof(IWebView.Source)] = (handler, webView) => webView.Source?.Load((PhoneBrowser)handler.PlatformView!)
    };

    private static readonly CommandMapper<IWebView, IWebViewHandler> PhoneCommands = new(CommandMapper)
    {
        [nameof(IWebView.EvaluateJavaScriptAsync)] = (handler, webView, request) => ((PhoneBrowser)handler.PlatformView!).Evaluate((EvaluateJavaScriptAsyncRequest)request!)
    };

    protected override object CreatePlatformView() => new PhoneBrowser(VirtualView, phone);
}

/// <summary>
/// The phone's browser: a URL is loaded with a real HTTP GET, and the page script the app
/// evaluates is answered. Blobs of the page are those the phone holds (Phone.Blobs).
/// </summary>
public sealed class PhoneBrowser : IWebViewDelegate
{
    private static readonly HttpClient http = new() { Timeout = TimeSpan.FromSeconds(10) };
    private readonly IWebView view;
    private readonly Phone phone;
    private string windowResult = string.Empty;

    internal PhoneBrowser(IWebView view, Phone phone)
    {
        this.view = view;
        this.phone = phone;
    }

    public string? Url { get; private set; }
    public bool Loaded { get; private set; }

    public void LoadHtml(string? html, string? baseUrl)
    {
    }

    public void LoadUrl(string? url)
    {
        phone.MainBrowser ??= this;
        if (url is not null)
            Navigate(url);
    }

    /// <summary>
    /// The user following a link: the app may cancel it, otherwise the page loads.
    /// </summary>
    public void Navigate(string url)
    {
        if (view.Navigating(WebNavigationEvent.NewPage, url))
        {
            phone.Show($"navigation cancelled: {url}");
            return;
        }
        _ = LoadAsync(url);
    }

    private async Task LoadAsync(string url)
    {
        var result = WebNavigationResult.Failure;
        try
        {
            using var response = await http.GetAsync(url);
            if (response.IsSuccessStatusCode)
                result = WebNavigationResult.Success;
        }
        catch (Exception)
        {
        }

        Url = url;
        Loaded = true;
        phone.Show($"page {(result == WebNavigationResult.Success ? "loaded" : "failed to load")}: {url}");
        view.Navigated(WebNavigationEvent.NewPage, url, result);
    }

    /// <summary>
    /// Answers as Android does, with the value as JSON: the blob download script sets window.result
    /// to the blob's data URL when the phone holds that blob (status 200), and leaves it empty
    /// otherwise.
    /// </summary>
    internal void Evaluate(EvaluateJavaScriptAsyncRequest request)
    {
        var blobUrl = Regex.Match(request.Script, @"new URL\('((?:[^'\\]|\\.)*)'\)");
        if (blobUrl.Success)
        {
            windowResult = phone.Blobs.GetValueOrDefault(Regex.Unescape(blobUrl.Groups[1].Value), string.Empty);
            request.TrySetResult("null");
        }
        else if (request.Script.Trim() == "window.result")
        {
            request.TrySetResult($"\"{windowResult}\"");
        }
        else
        {
            request.TrySetResult("null");
        }
    }
}
