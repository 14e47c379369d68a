/*
 * Tests the app's file saving. A PDF link is fetched from a local test server, and blob links are
 * answered from Phone.Blobs; each saved file is compared byte for byte with what was served and
 * the snack bar that follows is checked. Blob tests wait until the ProgressSpinner popup closes,
 * which also happens when the blob is not a data URL, when it cannot be decoded, and when the user
 * cancels a blob that never arrives.
 */
using ZENTAVEX.Mobile.BRIMELIN.Services.Interfaces;

namespace ZENTAVEX.Tests;

public class DownloadTests
{
    [Fact]
    public void PdfLinkIsSavedUnderItsFileName()
    {
        using var run = new PhoneRun();
        var pdf = "%PDF-1.4 letter"u8.ToArray();
        // The server returns the PDF with status 200 only for /docs/letter.pdf and 404 for any
        // other path; it is disposed once the download has finished.
        using (var server = new TestServer(request => (request.Url!.AbsolutePath == "/docs/letter.pdf" ? 200 : 404, pdf)))
            run.Wait(run.Service<IFileService>().DownloadFileFromUrlAsync($"{server.Url}docs/letter.pdf"));

        // The saved name is the last segment of the URL path.
        var saved = Path.Combine(run.Phone.Folder, "AppData", "Documents", "letter.pdf");
        Assert.Equal(pdf, File.ReadAllBytes(saved));
        // Only the start of the text is matched, because the button and colour follow the path.
        Assert.Contains(run.Phone.Shown, s => s.StartsWith($"snack bar: File saved to {saved} "));
    }

    [Theory]
    [InlineData("text/csv", "history.csv")]
    [InlineData("application/pdf", "credit_reference_letter.pdf")]
    public void BlobDownloadIsSavedUnderItsTypesName(string mimeType, string fileName)
    {
        using var run = new PhoneRun();
        // The same bytes are used for both MIME types; the blob URL ends in "7d1e", so the file
        // name comes from the type alone: text/csv gives history.csv and application/pdf gives
        // credit_reference_letter.pdf.
        var content = "date,amount\n2026-11-01,42.10\n"u8.ToArray();
        run.Phone.Blobs["blob:https://www.gasutility.example/7d1e"] = $"data:{mimeType};base64,{Convert.ToBase64String(content)}";
        run.Phone.Tap("blob:https://www.gasutility.example/7d1e");
        run.Until(() => run.Phone.Shown.Contains("popup closed: ProgressSpinner"));

        var saved = Path.Combine(run.Phone.Folder, "AppData", "Documents", fileName);
        Assert.Equal(content, File.ReadAllBytes(saved));
        // #40AD48 is the colour of the success snack bar; compare #D0021B for the failure case
        // below.
        Assert.Contains($"snack bar: File saved to {saved} [OK] (#40AD48)", run.Phone.Shown);
        Assert.Contains("popup closed: ProgressSpinner", run.Phone.Shown);
    }

    [Theory]
    [InlineData("not a data url", null)]
    [InlineData("data:text/csv;base64,@@@", "snack bar: The file could not be saved. [OK] (#D0021B)")]
    public void BlobThatIsNotDataShowsNothingAndOneThatFailsShowsTheError(string result, string? snackBar)
    {
        using var run = new PhoneRun();
        run.Phone.Blobs["blob:https://www.gasutility.example/7d1e"] = result;
        run.Phone.Tap("blob:https://www.gasutility.example/7d1e");
        run.Until(() => run.Phone.Shown.Contains("popup closed: ProgressSpinner"));

        // SingleOrDefault yields null when no snack bar was shown and fails if more than one was.
        Assert.Equal(snackBar, run.Phone.Shown.SingleOrDefault(s => s.StartsWith("snack bar")));
        Assert.Contains("popup closed: ProgressSpinner", run.Phone.Shown);
    }

    [Fact]
    public void CancelOnTheSpinnerEndsTheWaitForABlobThatNeverComes()
    {
        using var run = new PhoneRun();
        // No blob is held for this URL, so the page's answer stays empty and the spinner stays
        // open.
        run.Phone.Tap("blob:https://www.gasutility.example/missing");
        Assert.DoesNotContain("popup closed: ProgressSpinner", run.Phone.Shown);

        run.Phone.TapCancel();
        run.Until(() => run.Phone.Shown.Contains("popup closed: ProgressSpinner"));
        Assert.Contains("popup closed: ProgressSpinner", run.Phone.Shown);
        // Cancelling closes the spinner without a snack bar of either kind.
        Assert.DoesNotContain(run.Phone.Shown, s => s.StartsWith("snack bar"));
    }
}
