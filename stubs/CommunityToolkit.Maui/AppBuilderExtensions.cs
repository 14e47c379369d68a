// Stand-in for CommunityToolkit.Maui (not served by NuGet here): the builder hook the app calls.
namespace CommunityToolkit.Maui;

public static class AppBuilderExtensions
{
    /// <summary>
    /// The toolkit's parts here need no handlers or services, so the builder is handed back as it is.
    /// </summary>
    public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
}
