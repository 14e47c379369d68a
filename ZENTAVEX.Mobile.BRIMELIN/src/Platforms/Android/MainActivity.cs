/*
 * Android launch activity that hosts the MAUI app with the splash theme and stays in portrait. It
 * handles the listed configuration changes itself instead of being recreated.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace ZENTAVEX.Mobile.BRIMELIN;

[Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density, ScreenOrientation = ScreenOrientation.Portrait)]
public class MainActivity : MauiAppCompatActivity
{
}
