/*
 * Collects one attachment from the camera, the photo library, the file picker or OneDrive and
 * passes it to a callback. Device sources are converted into base64 content. OneDrive items are
 * passed by their ids, and the callback runs later, once the browsing page returns an item.
 */
using DriveItem = Microsoft.Graph.Models.DriveItem;
using ZENTAVEX.Mobile.Maui.Models;
using ZENTAVEX.Mobile.Maui.Resources;
using ZENTAVEX.Mobile.Maui.Services.Interfaces;
using ZENTAVEX.Mobile.Maui.ViewModels;

namespace ZENTAVEX.Mobile.Maui.Services;

/// <summary>
/// Asks for a source, checks its permission, lets the user pick, and hands the Attachment to the
/// caller; a cancelled choice or a refused permission calls nothing.
/// </summary>
public class AttachmentService : IAttachmentService
{
    private readonly IPromptService promptService;
    private readonly IPermissionsService permissionsService;
    private readonly IMediaPicker mediaPicker;

    public AttachmentService(IPromptService promptService, IPermissionsService permissionsService, IMediaPicker mediaPicker)
    {
        this.promptService = promptService;
        this.permissionsService = permissionsService;
        this.mediaPicker = mediaPicker;
    }

    public async Task AddAttachment(Action<Attachment> onAttachmentCompleted, bool allowOnedrive = true)
    {
        var sources = new List<string> { AppResources.takePhoto, AppResources.choosePhoto, AppResources.chooseFile };
        if (allowOnedrive)
            sources.Add(AppResources.oneDrive);

        // The answer is matched against the localized button texts. Cancel, or any other text,
        // matches no branch, so file stays null and the callback never runs.
        var choice = await promptService.ShowActionSheetAsync(AppResources.addAttachment, AppResources.cancel, null, sources.ToArray());

        FileResult? file = null;
        if (choice == AppResources.takePhoto)
        {
            if (await permissionsService.CheckPermissionAsync<Permissions.Camera>(AppResources.cameraPermission))
                file = await mediaPicker.CapturePhotoAsync();
        }
        else if (choice == AppResources.choosePhoto)
        {
            if (await permissionsService.CheckPermissionAsync<Permissions.Photos>(AppResources.photosPermission))
                file = await mediaPicker.PickPhotoAsync();
        }
        else if (choice == AppResources.chooseFile)
        {
            if (await permissionsService.CheckPermissionAsync<Permissions.StorageRead>(AppResources.storagePermission))
            {
                // The file types are given only for the platform currently running.
                var fileTypes = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>> { { DeviceInfo.Platform, Constants.AllFileTypes } });
                file = await FilePicker.Default.PickAsync(new PickOptions { FileTypes = fileTypes });
            }
        }
        else if (allowOnedrive && choice == AppResources.oneDrive)
        {
            // The method returns here without waiting for a file. The callback runs only if the
            // page returns an item.
            await FileDirectoryViewModel.GoToAndReturn(this, item => onAttachmentCompleted(FromDriveItem(item)), "FileDirectoryPage");
            return;
        }

        if (file is not null)
            onAttachmentCompleted(await FromFileAsync(file));
    }

    private static async Task<Attachment> FromFileAsync(FileResult file)
    {
        // The whole file is held in memory. Base64 grows it by a third, so 3 MB becomes a 4 MB
        // string, while FileSize keeps the raw byte count.
        var bytes = await File.ReadAllBytesAsync(file.FullPath);
        return new Attachment
        {
            AttachmentData = Convert.ToBase64String(bytes),
            AttachmentFileName = file.FileName,
            FileType = FileTypeOf(file.FileName),
            FileSize = bytes.Length
        };
    }

    /// <summary>
    /// A OneDrive file is sent by its ids, not its content.
    /// </summary>
    private static Attachment FromDriveItem(DriveItem item)
    {
        return new Attachment
        {
            AttachmentFileName = item.Name,
            FileType = FileTypeOf(item.Name),
            FileSize = item.Size ?? 0,
            OneDriveUserId = item.CreatedBy?.User?.Id,
            OneDriveFileId = item.Id
        };
    }

    /// <summary>
    /// The type is taken from the extension: "Report.PDF" gives "pdf", while a missing extension or
    /// a null name gives an empty string.
    /// </summary>
    private static string FileTypeOf(string fileName) => Path.GetExtension(fileName ?? string.Empty).TrimStart('.').ToLowerInvariant();
}
