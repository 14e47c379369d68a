namespace ZENTAVEX.Mobile.Maui.Controls;

/// <summary>
/// This class is used to flag an shell item as shy.
/// Shy element are appears only in a specific context,
/// for example : `Page details` in `Planning Tab`.
/// </summary>
public static class ShyItemInTabBar
{
    /// <summary>
    /// Initialize shy behavior when a page is appearing
    /// </summary>
    public static void InitializePageInTabbarOnAppearing(BaseShellItem item)
    {
        var hideTabBarHandler = SharedInitialize(item.Parent!);
        // Declared before assignment so the lambda can refer to itself and remove its own
        // subscription.
        EventHandler onDisappearingHandler = null!;
        onDisappearingHandler = (sender, e) =>
        {
            // Removes both the Navigating and Disappearing handlers so a later appearance
            // subscribes fresh instead of stacking handlers.
            UnsubscribeOnDisappearing(sender, hideTabBarHandler, onDisappearingHandler);
        };
        item.Disappearing += onDisappearingHandler;
    }

    /// <summary>
    /// Initialize shy behavior when a page is appearing
    /// </summary>
    public static void InitializePageInTabbarOnAppearing(Page item)
    {
        var hideTabBarHandler = SharedInitialize(item.Parent!);
        EventHandler onDisappearingHandler = null!;
        onDisappearingHandler = (sender, e) =>
        {
            UnsubscribeOnDisappearing(sender, hideTabBarHandler, onDisappearingHandler);
        };
        item.Disappearing += onDisappearingHandler;
    }

    static EventHandler<ShellNavigatingEventArgs> SharedInitialize(Element tabHost)
    {
        // Shows the tab bar on the parent element, so the setting applies to the host rather than
        // to the page itself.
        tabHost.SetValue(Shell.TabBarIsVisibleProperty, true);
        var hideTabBarHandler = new EventHandler<ShellNavigatingEventArgs>((sender, e) => HideTabBar(e, tabHost));
        Shell.Current.Navigating += hideTabBarHandler;
        return hideTabBarHandler;
    }

    
    static void HideTabBar(ShellNavigatingEventArgs e, Element tabHost)
    {
        // The tab bar stays visible for back navigation ("..") and for moves within the same route
        // branch, in either direction; any other target hides it.
        if (!e.Target.Location.OriginalString.StartsWith("..") &&
            !e.Target.Location.OriginalString.StartsWith(e.Current.Location.OriginalString) &&
            !e.Current.Location.OriginalString.StartsWith(e.Target.Location.OriginalString))
        {
            tabHost.SetValue(Shell.TabBarIsVisibleProperty, false);
        }
    }
    
    static void UnsubscribeOnDisappearing(object? sender, EventHandler<ShellNavigatingEventArgs> hideTabBarHandler, EventHandler onDisappearingHandler)
    {
        // Detaching on disappearance keeps the closure from hiding this host's tab bar during
        // later, unrelated navigation.
        Shell.Current.Navigating -= hideTabBarHandler;
        if (onDisappearingHandler is not null)
        {
            if (sender is BaseShellItem shellItem)
                shellItem.Disappearing -= onDisappearingHandler;
            else if (sender is Page page)
                page.Disappearing -= onDisappearingHandler;
        }
    }
}
