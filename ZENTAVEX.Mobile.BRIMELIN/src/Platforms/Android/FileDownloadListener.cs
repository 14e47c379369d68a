using Android.Webkit;

namespace ZENTAVEX.Mobile.BRIMELIN;

/// <summary>
/// Hands the URL of a download the WebView starts to the view model's URL interception.
/// </summary>
public class FileDownloadListener : Java.Lang.Object, IDownloadListener
{
    private readonly Func<string, Task<bool>> onDownload;

    public FileDownloadListener( Func<string, Task<bool>> onDownload )
    {
        this.onDownload = onDownload;
    }

    public async void OnDownloadStart( string? url, string? userAgent, string? contentDisposition, string? mimetype, long contentLength )
    {
        if( url is not null )
        {
            await onDownload( url );
        }
    }
}
