/*
 * Shows a ten-second snackbar with an OK button and white text, green for positive and red for
 * negative messages, taking the colors from the application's resources when available.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using ZENTAVEX.Mobile.Maui.Services.Interfaces;

namespace ZENTAVEX.Mobile.Maui.Services;

/// <summary>
/// Add a snackbar to pages
/// </summary>
public class SnackBarService : ISnackBarService
{
    /// <summary>
    /// Show a snackbar message
    /// </summary>
    /// <param name="message">format string</param>
    /// <param name="isPositive">Positive message or Negative info</param>
    public ISnackbar ShowSnackBar(string message, bool isPositive = true)
    {
        var application = Application.Current;

        // With no current application or a missing resource key, the built-in green or red is
        // used; a resource found under that key must be a Color or the later cast throws.
        if (application == null || !application.Resources.TryGetValue("AccentGreenColor", out object? AccentGreenColor))
            AccentGreenColor = Colors.Green;

        if (application == null || !application.Resources.TryGetValue("AccentRedColor", out object? AccentRedColor))
            AccentRedColor = Colors.Red;

        const string dismiss = "OK";
        var snackbar = Snackbar.Make(
            message,
            null,
            dismiss,
            TimeSpan.FromSeconds(10),
            new SnackbarOptions
            {
                BackgroundColor = isPositive ? (Color)AccentGreenColor : (Color)AccentRedColor,
                TextColor = Colors.White
            });

        snackbar.Show();

        return snackbar;
    }
}
