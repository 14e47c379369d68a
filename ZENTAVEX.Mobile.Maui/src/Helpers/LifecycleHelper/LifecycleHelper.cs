using Microsoft.Maui.LifecycleEvents;

namespace ZENTAVEX.Mobile.Maui.Helpers.LifecycleHelper;

public static class LifecycleHelper
{
    /// <summary>
    /// Runs the action when the app starts on the platform, after MauiProgram.CreateMauiApp has
    /// returned. Elsewhere than Android the host sends the event of this name at start.
    /// </summary>
    public static MauiAppBuilder OnStartup(this MauiAppBuilder builder, Action action)
    {
        builder.ConfigureLifecycleEvents(events =>
        {
#if ANDROID
            events.AddAndroid(android => android.OnApplicationCreate(_ => action()));
#else
            events.AddEvent(nameof(OnStartup), action);
#endif
        });
        return builder;
    }
}
