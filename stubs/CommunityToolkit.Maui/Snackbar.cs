// Stand-in for CommunityToolkit.Maui (not served by NuGet here): a snack bar put on the phone's screen.
using CommunityToolkit.Maui.Core;

namespace CommunityToolkit.Maui.Core
{
    public interface ISnackbar
    {
        string Text { get; }
        string ActionButtonText { get; }
        TimeSpan Duration { get; }
        SnackbarOptions VisualOptions { get; }
        Task Show(CancellationToken token = default);
        Task Dismiss(CancellationToken token = default);
    }

    public class SnackbarOptions
    {
        public Color BackgroundColor { get; set; } = Colors.LightGray;
        public Color TextColor { get; set; } = Colors.Black;
    }
}

namespace CommunityToolkit.Maui.Alerts
{
    public class Snackbar : ISnackbar
    {
        /// <summary>
        /// Raised when a bar appears on the screen.
        /// </summary>
        public static event EventHandler<ISnackbar>? Shown;

        public string Text { get; init; } = string.Empty;
        public Action? Action { get; init; }
        public string ActionButtonText { get; init; } = "OK";
        public TimeSpan Duration { get; init; }
        public SnackbarOptions VisualOptions { get; init; } = new();
        public bool IsShown { get; private set; }

        public static ISnackbar Make(string message, Action? action = null, string actionButtonText = "OK", TimeSpan? duration = null, SnackbarOptions? visualOptions = null) =>
            new Snackbar
            {
                Text = message,
                Action = action,
                ActionButtonText = actionButtonText,
                Duration = duration ?? TimeSpan.FromSeconds(3),
                VisualOptions = visualOptions ?? new SnackbarOptions()
            };

        public Task Show(CancellationToken token = default)
        {
            // Only marks the bar shown and raises Shown; unlike the toolkit, it never hides itself
            // after Duration, and Action is never run.
            IsShown = true;
            Shown?.Invoke(this, this);
            return Task.CompletedTask;
        }

        public Task Dismiss(CancellationToken token = default)
        {
            IsShown = false;
            return Task.CompletedTask;
        }
    }
}
