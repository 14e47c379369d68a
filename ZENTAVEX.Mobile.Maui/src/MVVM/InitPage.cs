/*
 * A content page that hands lifecycle events to its bound view model: the first navigation to it
 * runs the model's one-time initialisation, and each appearance runs the model's appearing
 * handler.
 */
using ZENTAVEX.Mobile.Maui.MVVM;
namespace ZENTAVEX.Mobile.Maui.MVVM;

public class InitPage : ContentPage
{
    private bool needsInit = true;
    private bool onAppearingShortCircuit = true;
    public InitPage(IInitViewModel vm)
    {
        BindingContext = vm;
    }
    public InitPage(IAppearingViewModel vm)
    {
        BindingContext = vm;
    }

    protected override async void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);

        if (this.needsInit)
        {
            // Cleared before the await so that a second navigation during initialisation does not
            // start it again.
            needsInit = false;
            if (this.BindingContext is IInitViewModel ivm)
            {
                await ivm.InitAsync();
            }
        }
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        if (onAppearingShortCircuit)
        {
            if (this.BindingContext is IAppearingViewModel ivm)
            {
                await ivm.OnAppearingAsync();
            } else
            {
                onAppearingShortCircuit = false;
            }
        }
    }
}
