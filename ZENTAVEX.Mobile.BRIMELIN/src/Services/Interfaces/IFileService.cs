/*
 * Declares the download and save operations FileService implements for blob URLs, plain URLs and
 * data URL strings.
 */
namespace ZENTAVEX.Mobile.BRIMELIN.Services.Interfaces;
public interface IFileService
{
    Task DownloadFileFromBlobAsync(WebView webView, string url);
    Task DownloadFileFromUrlAsync(string url);
    Task SaveBase64StringAsync(string base64Encoded);
}
