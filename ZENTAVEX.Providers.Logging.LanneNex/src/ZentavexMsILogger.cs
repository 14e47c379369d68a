using Microsoft.Extensions.Logging;

namespace ZENTAVEX.Providers.Logging.LanneNex.Extensions;


/// <summary>
/// Wraps a Microsoft logger and holds scope builders. Each builder opens a scope around every Log
/// call, so the context applies to every entry written through this wrapper.
/// </summary>
public sealed class ZentavexMsILogger : ILogger
{
    private ILogger logger;
    /// <summary>
    /// Builders run in insertion order, and the list grows with each ForTopic, LogObject or
    /// caller-property call on the same instance.
    /// </summary>
    private List<Func<ILogger, IDisposable>> PreLogActions = new List<Func<ILogger, IDisposable>>();

    internal ZentavexMsILogger(ILogger logger)
    {
        this.logger = logger;
    }

    /// <summary>
    /// Since Serilog doesn't support for/forContext with Microsoft Ilogger types,
    /// we have to implement our own substitution mechanism where we 
    /// add our additional code to a list, which will get called
    /// in the midst of the Log method
    /// 
    /// This method is exactly analagous to the Serilog base ILogger implementation of ForContext
    /// </summary>
    public ZentavexMsILogger ForTopic(string topic)
    {
        PreLogActions.Add(l => { return AddToScope(l, ILoggerRuntimeExtensions.TopicString, topic); });

        return this;
    }

    /// <summary>
    /// Since Serilog doesn't support for/forContext with Microsoft Ilogger types,
    /// we have to implement our own substitution mechanism where we 
    /// add our additional code to a list, which will get called
    /// in the midst of the Log method
    /// </summary>
    public ZentavexMsILogger LogObject(object logObject, string? nameOfObject = null)
    {
        // The "@" prefix asks Serilog to destructure the value when it reads scope properties.
        PreLogActions.Add(l => { return AddToScope(l, "@" + (nameOfObject != null ? nameOfObject : "LogObject"), logObject); });

        return this;
    }

    /// <summary>
    /// Since Serilog doesn't support for/forContext with Microsoft Ilogger types,
    /// we have to implement our own substitution mechanism where we 
    /// add our additional code to a list, which will get called
    /// in the midst of the Log method
    /// </summary>
    public ZentavexMsILogger AddCallerPropertyToLoggingContext(object callerProperty, string nameOfObject)
    {
        PreLogActions.Add(l => { return AddToScope(l, nameOfObject, callerProperty); });

        return this;
    }

    public IDisposable? BeginScope<TState>(TState state)
    {
        return logger.BeginScope(state);
    }

    public bool IsEnabled(LogLevel logLevel)
    {
        return logger.IsEnabled(logLevel);
    }

    public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception, string> formatter)
    {
        List<IDisposable> disposables = new List<IDisposable>();

        // Scopes are opened just before the entry is written and disposed in the finally block, so
        // they end even when writing throws.
        try
        {
            // Scopes are opened on the inner logger, because the entry itself is written there.
            PreLogActions.ForEach(a =>
            {
                disposables.Add(a(logger));
            });

            logger.Log(logLevel, eventId, state, exception, formatter);
        }
        finally
        {
            if (disposables is not null)
            {
                // Scopes are disposed in the reverse order they were opened, as a scope stack
                // unwinds. BeginScope may return null, so nulls are skipped.
                disposables.Reverse();
                disposables.ForEach(d =>
                {
                    if (d is not null)
                    {
                        d.Dispose();
                    }
                });
            }
        }
    }

    /// <summary>
    /// A dictionary state with string keys lets the provider turn each entry into a named property.
    /// </summary>
    private static IDisposable? AddToScope(ILogger logger, string key, object value)
    {
        return logger.BeginScope(new Dictionary<string, object>
                   {
                       { key, value }
                   });
    }


}
