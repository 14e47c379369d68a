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
        // Page script reaches PrintFromJS as DroidJS.PrintFromJS(html).
        platformView.AddJavascriptInterface(new MyJSInterface(platformView.Context), "DroidJS");
    }
}

class MyJSInterface : Java.Lang.Object
{
    Context context;
    public MyJSInterface(Context context)
    {
        this.context = context;
    }

    /// <summary>
    /// Runs on a WebView binder thread, so the print work is posted to the main thread.
    /// </summary>
    [JavascriptInterface, Export]
    public void PrintFromJS(Java.Lang.String html)
    {
        MainThread.BeginInvokeOnMainThread(() => {
            var printManager = (PrintManager)context.GetSystemService(Context.PrintService);
            var webView = new global::Android.Webkit.WebView(context);
            // The base URL lets relative links in the receipt markup resolve against the portal.
            webView.LoadDataWithBaseURL(Constants.WebUrl, html.ToString(), "text/html", null, null);

            printManager.Print("Gas Payment Receipt", webView.CreatePrintDocumentAdapter("Gas Payment"), null);
        });
        
    }
}
