/*
 * Shell content that reapplies the shy tab-bar behaviour from ShyItemInTabBar each time it
 * appears.
 */
namespace ZENTAVEX.Mobile.Maui.Controls;

public class ShyTab : ShellContent
{
    protected override void OnAppearing()
    {
        base.OnAppearing();
        ShyItemInTabBar.InitializePageInTabbarOnAppearing(this);
    }
}
