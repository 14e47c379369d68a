using Microsoft.Maui.Handlers;

namespace ZENTAVEX.Mobile.BRIMELIN;

public partial class MainPage : Maui.MVVM.InitPage
{
    public MainPage( MainViewModel vm ) : base( vm )
    {
        InitializeComponent();

        vm.WebView = webView;
    }

    protected override void OnHandlerChanged()
    {
        base.OnHandlerChanged();

#if ANDROID
        // The cast assumes the handler is already attached and the platform view is the Android
        // WebView; this override runs once a handler is set.
        var nativeWebView = ( webView.Handler! as IWebViewHandler )!.PlatformView as Android.Webkit.WebView;

        // https://stackoverflow.com/a/43208093
        // https://learn.microsoft.com/en-us/dotnet/api/android.webkit.websettings.setsupportmultiplewindows?view=net-maui-6.0
        nativeWebView.Settings.SetSupportMultipleWindows( false );

        // The download listener needs the view model's URL interception, so it is attached only
        // when the binding context is a MainViewModel.
        if( BindingContext is MainViewModel viewModel )
        {
            // https://stackoverflow.com/a/38680483
            // https://developer.android.com/reference/android/webkit/WebView.html#setDownloadListener(android.webkit.DownloadListener)
            nativeWebView.SetDownloadListener( new FileDownloadListener( viewModel.DidInterceptUrlAsync ) );
        }
#endif
    }
}
