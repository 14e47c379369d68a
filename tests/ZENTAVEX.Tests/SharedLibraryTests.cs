/*
 * Exercises the shared attachment service, OneDrive file browser, file icons and image page on a
 * running library app. Files are written into the phone's folder or a temporary drive folder and
 * queued as the next pick. The tests then answer the dialogs the service opens. They wait with
 * Until because the attachment callback can fire after the UI thread settles.
 */
using Microsoft.Maui.Maps;
using StandInPhone;
using ZENTAVEX.Mobile.Maui.Controls;
using ZENTAVEX.Mobile.Maui.Converters;
using ZENTAVEX.Mobile.Maui.Models;
using ZENTAVEX.Mobile.Maui.Services.Interfaces;
using ZENTAVEX.Mobile.Maui.ViewModels;
using ZENTAVEX.Mobile.Maui.Views;

namespace ZENTAVEX.Tests;

public class SharedLibraryTests
{
    /// <summary>
    /// Creates any missing parent folders first, so nested names such as a year folder under Bills
    /// can be written in one call.
    /// </summary>
    private static string File(string folder, string name, string content)
    {
        var path = Path.Combine(folder, name);
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        System.IO.File.WriteAllText(path, content);
        return path;
    }

    [Theory]
    [InlineData("Take photo", "photo taken")]
    [InlineData("Choose photo", "photo chosen")]
    [InlineData("Choose file", "file chosen")]
    public void AttachmentIsBuiltFromThePickedFile(string source, string picked)
    {
        using var run = LibraryApp.Start(new PermissionStandIn(PermissionStatus.Granted));
        var file = File(run.Phone.Folder, "meter.jpg", "meter reading 4521");
        run.Phone.Picks.Enqueue(file);

        Attachment? attachment = null;
        // The returned task is not awaited, because the result arrives through the callback.
        // Settle lets the source action sheet open before the test checks its buttons.
        _ = run.Service<IAttachmentService>().AddAttachment(a => attachment = a, allowOnedrive: false);
        run.Phone.Settle();
        Assert.Equal(["Take photo", "Choose photo", "Choose file", "Cancel"], run.Phone.OpenDialog!.Buttons);
        run.Phone.Answer(source);
        run.Until(() => attachment is not null);

        Assert.Contains($"{picked}: {file}", run.Phone.Shown);
        Assert.Equal("meter.jpg", attachment!.AttachmentFileName);
        Assert.Equal("jpg", attachment.FileType);
        // 18 is the UTF-8 byte length of "meter reading 4521", and AttachmentData holds that
        // content as Base64.
        Assert.Equal(18, attachment.FileSize);
        Assert.Equal("meter reading 4521", System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(attachment.AttachmentData)));
    }

    [Theory]
    [InlineData("Cancel", PermissionStatus.Granted)]
    [InlineData("Take photo", PermissionStatus.Denied)]
    public void CancelledChoiceOrRefusedPermissionCallsNothing(string source, PermissionStatus requestResult)
    {
        // A Denied status on WinUI forces a permission request. When that request is refused,
        // taking a photo is abandoned; choosing Cancel skips everything. Either way the callback
        // is never called.
        var permissions = new PermissionStandIn(PermissionStatus.Denied, requestResult);
        using var run = LibraryApp.Start(permissions, platform: DevicePlatform.WinUI);
        run.Phone.Picks.Enqueue(File(run.Phone.Folder, "meter.jpg", "4521"));

        var called = false;
        _ = run.Service<IAttachmentService>().AddAttachment(_ => called = true);
        run.Phone.Settle();
        run.Phone.Answer(source);

        Assert.False(called);
        Assert.DoesNotContain(run.Phone.Shown, s => s.StartsWith("photo taken"));
    }

    [Fact]
    public void OneDriveBrowserLoadsFoldersOnDemandAndHandsBackTheTappedFile()
    {
        var drive = Directory.CreateTempSubdirectory("zentavex-drive").FullName;
        File(drive, "Bills/2026/november.pdf", "bill");
        File(drive, "readme.txt", "hello");
        using var run = LibraryApp.Start(new PermissionStandIn(PermissionStatus.Granted), drive);

        Attachment? attachment = null;
        _ = run.Service<IAttachmentService>().AddAttachment(a => attachment = a);
        run.Phone.Settle();
        run.Phone.Answer("OneDrive");

        // The folder listing is loaded asynchronously, so the test waits until the page's view
        // model has a Source before inspecting it.
        run.Until(() => (Shell.Current.CurrentPage?.BindingContext as FileDirectoryViewModel)?.Source is not null);
        var page = Assert.IsType<FileDirectoryPage>(Shell.Current.CurrentPage);
        var viewModel = (FileDirectoryViewModel)page.BindingContext;
        // Only the root's direct children are listed at this point; the nested folders' contents
        // are not loaded until expanded.
        Assert.Equal(["Bills", "readme.txt"], viewModel.Source.Select(i => i.Item.Name));

        var bills = viewModel.Source[0];
        ((IVisualTreeElement)page).GetVisualTreeDescendants().OfType<TreeView>().First(t => t.BindingContext == bills).OnNodeTapped();
        run.Until(() => bills.Children is not null);
        Assert.True(bills.ShowChildren);
        var year = Assert.Single(bills.Children);
        viewModel.FolderExpandedCommand.Execute(year);
        run.Until(() => year.Children is not null);

        viewModel.ItemTappedCommand.Execute(year.Children.Single());
        run.Until(() => attachment is not null);

        Assert.IsNotType<FileDirectoryPage>(Shell.Current.CurrentPage);
        Assert.Equal("november.pdf", attachment!.AttachmentFileName);
        // A file picked from the drive carries its path relative to the root as its id, plus the
        // current user, and no inline data, unlike a locally picked file. The browser page is
        // closed after the tap.
        Assert.Equal(Path.Combine("Bills", "2026", "november.pdf"), attachment.OneDriveFileId);
        Assert.Equal(Environment.UserName, attachment.OneDriveUserId);
        Assert.Equal("pdf", attachment.FileType);
        Assert.Null(attachment.AttachmentData);
    }

    /// <summary>
    /// Extensions are matched regardless of case, so ".PDF" works. xml shares the word icon, rtf
    /// uses the text icon, and an unlisted extension falls back to the generic file icon.
    /// </summary>
    [Theory]
    [InlineData("letter.docx", "word_icon.png")]
    [InlineData("settings.xml", "word_icon.png")]
    [InlineData("notes.rtf", "txt_icon.png")]
    [InlineData("Bill.PDF", "pdf_icon.png")]
    [InlineData("usage.csv", "excel_icon.png")]
    [InlineData("meter.jpeg", "image_icon.png")]
    [InlineData("archive.zip", "file_icon.png")]
    public void FileIconFollowsTheExtension(string name, string icon)
    {
        var source = new FileDirectoryIconSourceConverter().Convert(name, typeof(ImageSource), null!, System.Globalization.CultureInfo.InvariantCulture);
        Assert.Equal(icon, ((FileImageSource)source).File);
    }

    /// <summary>
    /// The two sizes straddle the limit. One byte under still tries to show the image, and its
    /// zero-filled bytes are no valid image, so the label reports it cannot be displayed. At the
    /// limit the image is hidden with the too-large message.
    /// </summary>
    [Theory]
    [InlineData(4_699_999, true, "Unable to display this image.")]
    [InlineData(4_700_000, false, "This image is too large to display.")]
    public void ImagePageShowsTheImageUnlessItIsTooLarge(int size, bool imageShown, string message)
    {
        using var run = LibraryApp.Start(new PermissionStandIn(PermissionStatus.Granted));
        run.Wait(Shell.Current.GoToAsync("DisplayImagePage", DisplayImageViewModel.CreateParameters(new byte[size])));

        var page = Assert.IsType<DisplayImagePage>(Shell.Current.CurrentPage);
        var views = ((IVisualTreeElement)page).GetVisualTreeDescendants();
        Assert.Equal(imageShown, views.OfType<Image>().Single().IsVisible);
        Assert.Equal(message, views.OfType<Label>().Single().Text);
    }
}
