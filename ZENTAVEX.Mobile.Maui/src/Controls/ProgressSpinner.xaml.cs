using CommunityToolkit.Maui.Views;
using Maui.BindableProperty.Generator.Core;

namespace ZENTAVEX.Mobile.Maui.Controls;

public partial class ProgressSpinner : Popup
{
    [AutoBindable]
    readonly string message;
    [AutoBindable]
    readonly string cancelMessage;
    [AutoBindable]
    readonly CancellationTokenSource cancellationToken;
    Action OnCancel;

    public ProgressSpinner(string message, CancellationTokenSource cancellationToken = null, string cancelMessage = null, Action OnCancel = null)
    {
        //We have to do this here or we get a NRE
        this.Message = message;
        // Null caption falls back to "Cancel".
        this.CancelMessage = cancelMessage ?? "Cancel";
        this.CancellationToken = cancellationToken;
        this.OnCancel = OnCancel;

        InitializeComponent();
        // With no message and no token the label and button are both hidden, so only the spinner
        // shows and the popup background stays transparent instead of a white box.
        this.This.Color = Message == null && CancellationToken == null ? Colors.Transparent : Colors.White;
    }

    private void Cancel_Clicked(object sender, EventArgs e)
    {
        if (CancellationToken != null && !CancellationToken.IsCancellationRequested)
        {
            // The source is disposed right after cancelling, so a second tap skips it.
            CancellationToken.Cancel();
            CancellationToken.Dispose();
        }
        
        if(OnCancel != null)
        {
            OnCancel();
        }
    }
}
