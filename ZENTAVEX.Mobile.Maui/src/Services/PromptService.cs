namespace ZENTAVEX.Mobile.Maui.Services;

using CommunityToolkit.Maui.Views;
using ZENTAVEX.Mobile.Maui.Controls;
using ZENTAVEX.Mobile.Maui.Services.Interfaces;

/// <summary>
/// Service for showing prompts and popups to the user.
/// </summary>
/// <inheritdoc/>
public class PromptService : IPromptService
{
    /// <summary>
    /// Shows a progress spinner control with a message and an optional cancellation button.
    /// </summary>
    /// <param name="message">The message to display alongside the progress spinner.</param>
    /// <param name="cancellationToken">An optional <see cref="CancellationTokenSource"/> that can be used to cancel the progress spinner operation.</param>
    /// <param name="cancelMessage">An optional message to display alongside the cancellation button.</param>
    /// <param name="onCancel">An optional action to run when the cancellation button is clicked.</param>
    /// <returns>A <see cref="Popup"/> object representing the progress spinner control.</returns>
    public Popup ShowProgressSpinner(string message, CancellationTokenSource cancellationToken = null, string cancelMessage = null, Action onCancel = null)
    {
        var spinner = new ProgressSpinner(message, cancellationToken, cancelMessage, onCancel);
        // The popup is shown on the current main page and returned at once, without waiting for it
        // to close. The caller keeps the reference to close it.
        Application.Current.MainPage.ShowPopup(spinner);
        return spinner;
    }

    public async Task<string> ShowActionSheetAsync(string title, string cancel, string destructive, params string[] buttons)
    {
        // Returns the label of the button the user chose, including the cancel or destructive
        // label.
        return await Application.Current.MainPage.DisplayActionSheet(title, cancel, destructive, buttons);
    }

    public async Task ShowAlertAsync(string title, string message, string okButtonLabel = "Ok")
    {
        await Application.Current.MainPage.DisplayAlert(title, message, okButtonLabel);
    }

    public async Task<bool> ShowConfirmAsync(string message, string title = default, string okText = "Ok", string cancelText = "Cancel")
    {
        // True when okText is pressed, false for cancelText. Title defaults to null.
        return await Application.Current.MainPage.DisplayAlert(title, message, okText, cancelText);
    }
}
