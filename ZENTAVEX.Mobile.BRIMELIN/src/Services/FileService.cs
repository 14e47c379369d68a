/*
 * Saves downloaded content through the toolkit FileSaver and reports the outcome with a snack bar.
 * For a blob URL, injected script fetches the blob and stores it as a data URL in window.result.
 * That value is polled every 300 ms behind a cancellable spinner and then decoded by
 * SaveBase64StringAsync. Plain URLs are streamed with HttpClient. Every save ends in
 * SaveFileAsync.
 */
using CommunityToolkit.Maui.Storage;
using ZENTAVEX.Mobile.BRIMELIN.Services.Interfaces;
using ZENTAVEX.Mobile.BRIMELIN.Resources.Strings;
using ZENTAVEX.Mobile.Maui.Services;
using ZENTAVEX.Mobile.Maui.Services.Interfaces;

namespace ZENTAVEX.Mobile.BRIMELIN.Services;
public class FileService : IFileService
{
    private readonly IPromptService promptService;
    private readonly ISnackBarService snackBarService;

    /// <summary>
    /// The URL sits inside single quotes, so it is escaped first. window.result stays empty until
    /// the FileReader finishes, and a non-200 response never fills it.
    /// </summary>
    private static string downloadBlobJavascript(string blobUrl) => @"function downloadBlob () {
        return new Promise(function (resolve) {
            var response;
            var xhr=new XMLHttpRequest();
            xhr.open('GET', new URL('" + EscapeJavascriptString(blobUrl) + @"'), true);
            xhr.responseType = 'blob';
            xhr.onload = function(e){ 
                if (this.status == 200) {
                    var blobPdf = this.response;
                    var reader = new FileReader();
                    reader.readAsDataURL(blobPdf);
                    reader.onloadend = function() {
                        resolve(reader.result);
                    }
                } 
            };
            xhr.send();
        });
    }
    window.result = '';
    downloadBlob().then((result) => { window.result = result });";

    /// <summary>
    /// Backslashes are doubled first so the backslashes added for quotes and line breaks are not
    /// doubled again. Null becomes an empty string.
    /// </summary>
    private static string EscapeJavascriptString(string value)
    {
        return value?
            .Replace("\\", "\\\\")
            .Replace("'", "\\'")
            .Replace("\r", "\\r")
            .Replace("\n", "\\n") ?? string.Empty;
    }

    public FileService(IPromptService promptService, ISnackBarService snackBarService)
    {
        this.promptService = promptService;
        this.snackBarService = snackBarService;
    }

    public async Task DownloadFileFromBlobAsync(WebView webView, string url)
    {
        var cancellationTokenSource = new CancellationTokenSource();
        var spinner = promptService.ShowProgressSpinner(string.Empty, cancellationTokenSource);

        try
        {
            await webView.EvaluateJavaScriptAsync(downloadBlobJavascript(url));
            var data = await webView.EvaluateJavaScriptAsync("window.result");
            // Cancelling the spinner ends the loop. An empty result then saves nothing, since it
            // does not start with "data:".
            while(!cancellationTokenSource.IsCancellationRequested && data == string.Empty)
            {
                await Task.Delay(300);
                data = await webView.EvaluateJavaScriptAsync("window.result");
            }

            await SaveBase64StringAsync(data);
        }
        catch
        {
            // Any failure in script evaluation, decoding or saving shows the same error snack bar.
            ShowSaveFail();
        }
        finally
        {
            await spinner.CloseAsync();
        }
    }
    public async Task DownloadFileFromUrlAsync(string url)
    {
        // The name is everything after the last slash, so "a/b/report.pdf" gives "report.pdf". A
        // URL with no slash keeps the GUID name.
        string fileName = Guid.NewGuid().ToString();
        var fileNameStartIndex = url.LastIndexOf('/');
        if (fileNameStartIndex > -1)
        {
            fileName = url[(fileNameStartIndex + 1)..];
        }

        await Task.Run(async () =>
        {
            using var client = new HttpClient();
            using var stream = await client.GetStreamAsync(url);
            await SaveFileAsync(stream, fileName);
        }).ConfigureAwait(false);
    }
    public async Task SaveBase64StringAsync(string base64Encoded)
    {
        // Input that is not a base64 data URL is ignored without any message.
        if (base64Encoded.StartsWith("data:"))
        {
            var tokens = base64Encoded.Split(',');
            if (tokens[0].Contains(";base64"))
            {
                var bytes = Convert.FromBase64String(base64Encoded.Split(',')[1]);

                using var stream = new MemoryStream(bytes);
                // Strips the five-character "data:" prefix and the seven-character ";base64"
                // suffix, so "data:application/pdf;base64" yields "application/pdf".
                string dataType = tokens[0][5..^7];
                await SaveFileAsync(stream, GetFileName(dataType));
            }
        }
    }

    /// <summary>
    /// CSV and PDF get fixed names, and any other type is saved as a GUID-named .txt file.
    /// </summary>
    private string GetFileName(string dataType)
    {
        return dataType switch
        {
            "text/csv" => "history.csv",
            "application/pdf" => "credit_reference_letter.pdf",
            _ => $"{Guid.NewGuid()}.txt",
        };
    }
    private async Task SaveFileAsync(Stream stream, string fileName, CancellationToken cancellationToken = default)
    {
        var result = await FileSaver.Default.SaveAsync(fileName, stream, cancellationToken);
        if (result.IsSuccessful)
        {
            snackBarService.ShowSnackBar($"{string.Format(AppResources.fileSaveSuccess, result.FilePath)}", true);
        }
        else
        {
            ShowSaveFail();
        }
    }

    void ShowSaveFail()
    {
        snackBarService.ShowSnackBar(AppResources.fileSaveError, false);
    }
}
