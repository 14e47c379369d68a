// Stand-in for the user's OneDrive (Microsoft Graph cannot be reached here): a local folder whose
// entries are the drive's items, with names, ids (paths below the folder), sizes and child counts
// taken from the disk.
using Microsoft.Graph.Models;
using ZENTAVEX.Mobile.Maui.Services.Interfaces;

namespace StandInPhone;

public sealed class LocalDrive(string root) : IMSGraphService
{
    public Task<List<DriveItem>> GetOneDriveRootFilesAsync() => Task.FromResult(List(root));

    public Task<List<DriveItem>> GetOneDriveFilesFromFolderAsync(string itemId) => Task.FromResult(List(Path.Combine(root, itemId)));

    private List<DriveItem> List(string folder) =>
        new DirectoryInfo(folder).EnumerateFileSystemInfos().OrderBy(e => e.Name).Select(entry => new DriveItem
        {
            Id = Path.GetRelativePath(root, entry.FullName),
            Name = entry.Name,
            Size = entry is FileInfo file ? file.Length : null,
            Folder = entry is DirectoryInfo directory ? new Folder { ChildCount = directory.EnumerateFileSystemInfos().Count() } : null,
            File = entry is FileInfo ? new FileObject() : null,
            CreatedBy = new IdentitySet { User = new Identity { Id = Environment.UserName } }
        }).ToList();
}
