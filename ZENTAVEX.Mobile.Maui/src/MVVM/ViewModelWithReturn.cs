/*
 * Extends the two- and three-parameter view models so that a page can hand a result back to
 * whoever opened it: the opener navigates with GoToAndReturn, the opened view model records a
 * recipient id from its query data, and GoBackAsync passes the result with that id to
 * ViewModelWithReturnMethods.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
namespace ZENTAVEX.Mobile.Maui.MVVM;


public abstract partial class ViewModelWithReturn<TReturn, TParam1, TParam2> : ViewModel<TParam1, TParam2>
{
    private static string RecipientIdName = "ZENTAVEX.Mobile.Maui.Helpers.RecipientIdName";
    private Guid recipientId;

    public override void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        // The indexer throws KeyNotFoundException when the query has no entry under
        // RecipientIdName, and the unboxing cast throws if the entry is not a Guid.
        recipientId = (Guid) query[RecipientIdName];
        base.ApplyQueryAttributes(query);
    }

    /// <summary>
    /// The RelayCommand attribute generates a GoBackCommand property from this method, so a view
    /// can bind to it.
    /// </summary>
    [RelayCommand]
    private async Task GoBack(TReturn toReturn)
    {
        await GoBackAsync(toReturn);
    }

    public async Task GoBackAsync(TReturn toReturn)
    {
        await ViewModelWithReturnMethods<TReturn>.GoBackAsync(toReturn, recipientId);
    }

    public static async Task GoToAndReturn(object recipient, Action<TReturn> action, string path, Dictionary<string, object> query = null)
    {
        await ViewModelWithReturnMethods<TReturn>.GoToAndReturn(recipient, action, path, query);
    }

}


public abstract partial class ViewModelWithReturn<TReturn, TParam1, TParam2, TParam3> : ViewModel<TParam1, TParam2, TParam3>
{
    private static string RecipientIdName = "ZENTAVEX.Mobile.Maui.Helpers.RecipientIdName";
    private Guid recipientId;

    public override void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        recipientId = (Guid)query[RecipientIdName];
        base.ApplyQueryAttributes(query);
    }

    [RelayCommand]
    private async Task GoBack(TReturn toReturn)
    {
        await GoBackAsync(toReturn);
    }

    public async Task GoBackAsync(TReturn toReturn)
    {
        await ViewModelWithReturnMethods<TReturn>.GoBackAsync(toReturn, recipientId);
    }

    public static async Task GoToAndReturn(object recipient, Action<TReturn> action, string path, Dictionary<string, object> query = null)
    {
        await ViewModelWithReturnMethods<TReturn>.GoToAndReturn(recipient, action, path, query);
    }
}
