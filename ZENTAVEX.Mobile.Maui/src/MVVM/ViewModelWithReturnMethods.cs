using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace ZENTAVEX.Mobile.Maui.MVVM;

/// <summary>
/// The return path of ViewModelWithReturn: the caller is registered under a new recipient id that
/// travels with the navigation query, and the value sent back for that id reaches it once.
/// </summary>
public static class ViewModelWithReturnMethods<TReturn>
{
    private const string RecipientIdName = "ZENTAVEX.Mobile.Maui.Helpers.RecipientIdName";

    public static async Task GoToAndReturn(object recipient, Action<TReturn> action, string path, Dictionary<string, object> query = null)
    {
        var recipientId = Guid.NewGuid();
        StrongReferenceMessenger.Default.Register<object, ValueChangedMessage<TReturn>, Guid>(recipient, recipientId, (r, message) =>
        {
            StrongReferenceMessenger.Default.Unregister<ValueChangedMessage<TReturn>, Guid>(r, recipientId);
            action(message.Value);
        });

        var parameters = new Dictionary<string, object>(query ?? new Dictionary<string, object>())
        {
            [RecipientIdName] = recipientId
        };
        await Shell.Current.GoToAsync(path, parameters);
    }

    public static async Task GoBackAsync(TReturn value, Guid recipientId)
    {
        await Shell.Current.GoToAsync("..");
        StrongReferenceMessenger.Default.Send(new ValueChangedMessage<TReturn>(value), recipientId);
    }
}
