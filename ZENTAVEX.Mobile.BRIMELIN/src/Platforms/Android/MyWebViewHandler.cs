/*
 * Gives Android WebViews a script bridge for printing HTML. When the handler connects a native
 * view, it attaches a MyJSInterface under the name DroidJS. Page script passes markup to
 * PrintFromJS, which loads it into a new off-screen WebView on the main thread. When that page
 * finishes loading, PrintWhenLoadedClient hands the view's print adapter to the system print
 * manager.
 */
using Android.Content;
using Android.Webkit;
using Java.Lang;
using Java.Interop;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Handlers;
using ZENTAVEX.Mobile.BRIMELIN;
using Android.Print;

namespace ZENTAVEX.Mobile.BRIMELIN.Platforms.Android;

public class MyWebViewHandler : WebViewHandler
{
    protected override void ConnectHandler(global::Android.Webkit.WebView platformView)
    {
        base.ConnectHandler(platformView);
        platformView.AddJavascriptInterface(new MyJSInterface(platformView.Context), "DroidJS");
    }
}

class MyJSInterface : Java.Lang.Object
{
    Context context;
    // Keeps the off-screen receipt view alive until its page has loaded and is printed.
    global::Android.Webkit.WebView printView;
    public MyJSInterface(Context context)
    {
        this.context = context;
    }

    [JavascriptInterface, Export]
    public void PrintFromJS(Java.Lang.String html)
    {
        // JavaScript interface calls arrive off the UI thread, and WebViews must be created and
        // driven on the main thread.
        MainThread.BeginInvokeOnMainThread(() => {
            var printManager = (PrintManager)context.GetSystemService(Context.PrintService);
            var webView = printView = new global::Android.Webkit.WebView(context);
            // The receipt is printed once its page has finished loading, so it prints rendered.
            webView.SetWebViewClient(new PrintWhenLoadedClient(printManager));
            // Using Constants.WebUrl as the base URL lets relative links in the receipt markup
            // resolve against the site.
            webView.LoadDataWithBaseURL(Constants.WebUrl, html.ToString(), "text/html", null, null);
        });
        
    }
}

class PrintWhenLoadedClient : WebViewClient
{
    PrintManager printManager;
    public PrintWhenLoadedClient(PrintManager printManager)
    {
        this.printManager = printManager;
    }

    public override void OnPageFinished(global::Android.Webkit.WebView view, string url)
    {
        printManager.Print("Gas Payment Receipt", view.CreatePrintDocumentAdapter("Gas Payment"), null);
    }
}
