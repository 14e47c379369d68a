/*
 * User prompts: a progress spinner popup, an action sheet, an alert and a yes/no confirmation.
 */
using CommunityToolkit.Maui.Views;
using System.Threading;
using System.Threading.Tasks;

namespace ZENTAVEX.Mobile.Maui.Services.Interfaces;

public interface IPromptService
    {
        /// <summary>
        /// Returns the shown Popup to the caller; the token source, cancel text and cancel callback
        /// all default to null.
        /// </summary>
        Popup ShowProgressSpinner(string message, CancellationTokenSource cancellationToken = null, string cancelMessage = null, System.Action onCancel = null);
        Task<string> ShowActionSheetAsync(string title, string cancel, string destructive, params string[] buttons);
        Task ShowAlertAsync(string title, string message, string okButtonLabel = "Ok");
        Task<bool> ShowConfirmAsync(string message, string title = null, string okText = "Ok", string cancelText = "Cancel");
    }
