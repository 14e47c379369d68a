using System.Net;
using ZENTAVEX.Mobile.BRIMELIN.Services.Interfaces;

namespace ZENTAVEX.Tests;

public class DownloadTests
{
    /// <summary>
    /// Serves one file on 127.0.0.1 under the given path and answers its URL.
    /// </summary>
    private static (HttpListener, string) Serve(string path, byte[] content)
    {
        var port = new Random().Next(20000, 60000);
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        Task.Run(async () =>
        {
            var context = await listener.GetContextAsync();
            context.Response.StatusCode = context.Request.Url!.AbsolutePath == path ? 200 : 404;
            await context.Response.OutputStream.WriteAsync(content);
            context.Response.Close();
        });
        return (listener, $"http://127.0.0.1:{port}{path}");
    }

    [Fact]
    public void PdfLinkIsSavedUnderItsFileName()
    {
        using var run = new PhoneRun();
        var pdf = "%PDF-1.4 letter"u8.ToArray();
        var (listener, url) = Serve("/docs/letter.pdf", pdf);
        using (listener)
            run.Wait(run.Service<IFileService>().DownloadFileFromUrlAsync(url));

        var saved = Path.Combine(run.Phone.Folder, "AppData", "Documents", "letter.pdf");
        Assert.Equal(pdf, File.ReadAllBytes(saved));
        Assert.Contains(run.Phone.Shown, s => s.StartsWith($"snack bar: File saved to {saved} "));
    }
}
