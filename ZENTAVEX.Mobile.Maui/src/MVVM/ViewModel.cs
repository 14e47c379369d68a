/*
 * Base view models that receive one, two or three typed values through navigation query data:
 * CreateParameters packs the values into a dictionary for the caller, and ApplyQueryAttributes,
 * invoked on the target view model, unpacks them by the same keys and passes them to the
 * subclass's InitParameters.
 */
using System.Collections.Generic;
using CommunityToolkit.Mvvm.ComponentModel;
namespace ZENTAVEX.Mobile.Maui.MVVM;


public abstract class ViewModel<TParam1>: ObservableObject, IQueryAttributable
{
    public abstract void InitParameters(TParam1 param1);

    public static Dictionary<string, object> CreateParameters(TParam1 param1)
    {
        // nameof on a type parameter yields its declared name, so the keys are the literal strings
        // "TParam1", "TParam2" and "TParam3", not the type arguments' names; ApplyQueryAttributes
        // looks values up under those same keys.
        return new()
        {
            { nameof(TParam1), param1 }
        };
    }

    public virtual void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        if (query.TryGetValue(nameof(TParam1), out var p1))
        {
            InitParameters((TParam1)p1);
        }
    }
}

public abstract class ViewModel<TParam1, TParam2> : ObservableObject, IQueryAttributable
{
    public abstract void InitParameters(TParam1 param1, TParam2 param2);

    public static Dictionary<string, object> CreateParameters(TParam1 param1, TParam2 param2)
    {
        return new()
        {
            { nameof(TParam1), param1 },
            { nameof(TParam2), param2 }
        };
    }

    public virtual void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        // InitParameters runs only when every key is present, and a cast throws if a stored value
        // is not of the expected type.
        if ((query.TryGetValue(nameof(TParam1), out var p1)) &&
            (query.TryGetValue(nameof(TParam2), out var p2))
            )
        {
            InitParameters((TParam1)p1, (TParam2)p2);
        }
    }
}

public abstract class ViewModel<TParam1, TParam2, TParam3> : ObservableObject, IQueryAttributable
{
    public abstract void InitParameters(TParam1 param1, TParam2 param2, TParam3 param3);

    public static Dictionary<string, object> CreateParameters(TParam1 param1, TParam2 param2, TParam3 param3)
    {
        return new()
        {
            { nameof(TParam1), param1 },
            { nameof(TParam2), param2 },
            { nameof(TParam3), param3 }
        };
    }

    public virtual void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        if ((query.TryGetValue(nameof(TParam1), out var p1)) &&
            (query.TryGetValue(nameof(TParam2), out var p2)) &&
            (query.TryGetValue(nameof(TParam3), out var p3))
            )
        {
            InitParameters((TParam1)p1, (TParam2)p2, (TParam3)p3);
        }
    }
}
