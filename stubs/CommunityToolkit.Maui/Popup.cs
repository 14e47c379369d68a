// Stand-in for CommunityToolkit.Maui (not served by NuGet here): a popup shown over a page until it is closed.
namespace CommunityToolkit.Maui.Views;

public class Popup : ContentView
{
    public static readonly BindableProperty ColorProperty =
        BindableProperty.Create(nameof(Color), typeof(Color), typeof(Popup), Colors.White);

    public Color Color
    {
        get => (Color)GetValue(ColorProperty);
        set => SetValue(ColorProperty, value);
    }

    public bool CanBeDismissedByTappingOutsideOfPopup { get; set; } = true;

    /// <summary>
    /// The popups now over a page, newest last: what the phone's screen shows.
    /// </summary>
    public static List<Popup> Open { get; } = new();

    public static event EventHandler<Popup>? Opened;
    public static event EventHandler<Popup>? Closed;

    internal void Show(Page page)
    {
        Parent = page;
        lock (Open) Open.Add(this);
        Opened?.Invoke(page, this);
    }

    public Task CloseAsync(object? result = null, CancellationToken token = default)
    {
        bool wasOpen;
        lock (Open) wasOpen = Open.Remove(this);
        if (wasOpen)
            Closed?.Invoke(Parent, this);
        return Task.CompletedTask;
    }
}

public static class PopupExtensions
{
    public static void ShowPopup(this Page page, Popup popup) => popup.Show(page);
}
