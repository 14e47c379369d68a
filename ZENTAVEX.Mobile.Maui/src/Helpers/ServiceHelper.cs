namespace ZENTAVEX.Mobile.Maui.Helpers;

/// <summary>
/// The app's service provider, for code that is not constructed by dependency injection.
/// </summary>
public static class ServiceHelper
{
    private static IServiceProvider? services;

    public static void Initialize(IServiceProvider serviceProvider)
    {
        services = serviceProvider;
    }

    /// <summary>
    /// Null when T is not registered; Initialize must have run.
    /// </summary>
    public static T? Resolve<T>()
    {
        if (services is null)
            throw new InvalidOperationException($"{nameof(ServiceHelper)}.{nameof(Initialize)} must be called first.");

        return services.GetService<T>();
    }

    /// <summary>
    /// Null, never a throw, when not initialized yet or when T cannot be resolved.
    /// </summary>
    public static T? TryResolve<T>()
    {
        try
        {
            return services is null ? default : services.GetService<T>();
        }
        catch
        {
            return default;
        }
    }
}
