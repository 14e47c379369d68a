// Stand-in for CommunityToolkit.Maui (not served by NuGet here): saves a stream as a file in the phone's documents folder.
namespace CommunityToolkit.Maui.Storage;

public record FileSaverResult(string? FilePath, Exception? Exception)
{
    public bool IsSuccessful => Exception is null;
}

public interface IFileSaver
{
    Task<FileSaverResult> SaveAsync(string fileName, Stream stream, CancellationToken cancellationToken = default);
}

public class FileSaver : IFileSaver
{
    public static IFileSaver Default { get; } = new FileSaver();

    public async Task<FileSaverResult> SaveAsync(string fileName, Stream stream, CancellationToken cancellationToken = default)
    {
        try
        {
            // Writes straight to the app data's Documents folder, where the toolkit lets the user
            // pick the place in a dialog.
            var folder = Path.Combine(FileSystem.Current.AppDataDirectory, "Documents");
            Directory.CreateDirectory(folder);
            var filePath = Path.Combine(folder, fileName);
            await using var file = File.Create(filePath);
            await stream.CopyToAsync(file, cancellationToken);
            return new FileSaverResult(filePath, null);
        }
        catch (Exception exception)
        {
            return new FileSaverResult(null, exception);
        }
    }
}
