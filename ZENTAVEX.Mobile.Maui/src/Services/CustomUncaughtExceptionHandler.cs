#if ANDROID
namespace ZENTAVEX.Mobile.Maui.Services;

using System;
using Android.Content.PM;
using Android.Runtime;
using Java.Lang;

/// <summary>
/// A custom implementation of the <see cref="Java.Lang.Thread.IUncaughtExceptionHandler"/> interface to handle uncaught exceptions on Android.
/// </summary>
internal class CustomUncaughtExceptionHandler : Java.Lang.Object, Java.Lang.Thread.IUncaughtExceptionHandler
{
    private Action<Throwable> _callback;

    public CustomUncaughtExceptionHandler(Action<Throwable> callback)
    {
        _callback = callback;
    }

    /// <summary>
    /// The Java runtime calls this for a throwable that no code on that thread caught. Only the
    /// throwable is passed to the callback; the thread argument is dropped.
    /// </summary>
    public void UncaughtException(Java.Lang.Thread t, Throwable e)
    {
        _callback(e);
    }
}

#endif
