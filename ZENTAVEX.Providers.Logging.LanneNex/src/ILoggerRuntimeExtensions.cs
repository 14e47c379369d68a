/*
 * Extension methods that add structured context to Serilog and Microsoft loggers, and write
 * fixed-format action and timing messages. Serilog loggers get context through ForContext.
 * Microsoft loggers are wrapped in a ZentavexMsILogger, which queues each property and opens it as
 * a scope only around each Log call. LogAction, LogActionResponse and LogTraceTime capture the
 * caller's member, file and line, pass them through AddCallerPropertiesToLoggingContext, and then
 * invoke message delegates built once in the static constructor.
 */
using Microsoft.Extensions.Logging;
using System.Runtime.CompilerServices;

namespace ZENTAVEX.Providers.Logging.LanneNex.Extensions;

public static class ILoggerRuntimeExtensions
{
    /// <summary>
    /// Builds the three message delegates once, and each template placeholder becomes a structured
    /// property: the caller's member name fills the first, and for timing the elapsed milliseconds
    /// fill the second.
    /// </summary>
    static ILoggerRuntimeExtensions()
    {
        _logAction = LoggerMessage.Define<string>(LogLevel.Information,
            FixedEventIds.ActionEventId,
            "{TemporaryParameterNameForCallerMemberNameInLoggingExtensionsDoNotLog} Action");

        _logActionResponse = LoggerMessage.Define<string>(LogLevel.Information,
            FixedEventIds.ActionResponseEventId,
            "{TemporaryParameterNameForCallerMemberNameInLoggingExtensionsDoNotLog} Action Response");

        _traceTime = LoggerMessage.Define<string, long>(LogLevel.Trace,
            FixedEventIds.GeneralEventId,
            "{TemporaryParameterNameForCallerMemberNameInLoggingExtensionsDoNotLog} took {TemporaryParameterNameForMillisecondIntervalInLoggingExtensionsDoNotLog} milliseconds to complete.");
    }

    /// <summary>
    /// Delegates from LoggerMessage.Define check the logger's IsEnabled for their level and skip
    /// the write when that level is disabled.
    /// </summary>
    private static Action<ILogger, string, Exception?> _logAction;
    private static Action<ILogger, string, Exception?> _logActionResponse;
    private static Action<ILogger, string, long, Exception?> _traceTime;

    /// <summary>
    /// The compiler replaces these defaults with the real caller values, and a member name still
    /// equal to its default is reported with a debug message.
    /// </summary>
    private const string unknownMemberName = "UnknownMemberName";
    private const string unknownFilePath = "UnknownFilePath";
    private const string unknownLineNumber = "UnknownLineNumber";

    /// <summary>
    /// Zero marks a missing line number, which is logged as the UnknownLineNumber text instead of
    /// as a number.
    /// </summary>
    private const int defaultLineNumber = 0;

    public const string TopicString = "Topic";

    public static Serilog.ILogger ForTopic(this Serilog.ILogger logger, string topic)
    {
        // The false argument stores the topic as a plain scalar rather than destructuring it.
        return logger.ForContext(TopicString, topic, false);
    }

    /// <summary>
    /// Each call returns a new wrapper, so the topic reaches only messages written through the
    /// returned logger and not the original one.
    /// </summary>
    public static ZentavexMsILogger ForTopic(this Microsoft.Extensions.Logging.ILogger logger, string topic)
    {
        return new ZentavexMsILogger(logger).ForTopic(topic);
    }

    public static Serilog.ILogger LogObject(this Serilog.ILogger logger, object logObject, string? nameOfObject = null)
    {
        // The true argument destructures the object into its properties, keyed by the given name,
        // or by LogObject when no name is given.
        return logger.ForContext(nameOfObject is not null ? nameOfObject : "LogObject", logObject, true);
    }

    public static ZentavexMsILogger LogObject(this Microsoft.Extensions.Logging.ILogger logger, object logObject, string? nameOfObject = null)
    {
        return new ZentavexMsILogger(logger).LogObject(logObject, nameOfObject);
    }

    public static void LogAction(this Microsoft.Extensions.Logging.ILogger logger,
                                 [CallerMemberName] string memberName = unknownMemberName,
                                 [CallerFilePath] string filePath = unknownFilePath,
                                 [CallerLineNumber] int lineNumber = defaultLineNumber)
    {
        ILogger augmentedLogger = AddCallerPropertiesToLoggingContext(logger, memberName, filePath, lineNumber, nameof(LogAction));

        _logAction(augmentedLogger, memberName, null /*exception*/);
    }

    /// <summary>
    /// Works like the overload above, but passes the exception on so it is recorded with the action
    /// message.
    /// </summary>
    public static void LogAction(this Microsoft.Extensions.Logging.ILogger logger,
                                 Exception exception,
                                 [CallerMemberName] string memberName = unknownMemberName,
                                 [CallerFilePath] string filePath = unknownFilePath,
                                 [CallerLineNumber] int lineNumber = defaultLineNumber)
    {
        ILogger augmentedLogger = AddCallerPropertiesToLoggingContext(logger, memberName, filePath, lineNumber, nameof(LogAction));

        _logAction(augmentedLogger, memberName, exception);
    }

    public static void LogActionResponse(this Microsoft.Extensions.Logging.ILogger logger,
                                         [CallerMemberName] string memberName = unknownMemberName,
                                         [CallerFilePath] string filePath = unknownFilePath,
                                         [CallerLineNumber] int lineNumber = defaultLineNumber)
    {
        ILogger augmentedLogger = AddCallerPropertiesToLoggingContext(logger, memberName, filePath, lineNumber, nameof(LogActionResponse));

        _logActionResponse(augmentedLogger, memberName, null /*exception*/);
    }

    public static void LogActionResponse(this Microsoft.Extensions.Logging.ILogger logger,
                                         Exception exception,
                                         [CallerMemberName] string memberName = unknownMemberName,
                                         [CallerFilePath] string filePath = unknownFilePath,
                                         [CallerLineNumber] int lineNumber = defaultLineNumber)
    {
        ILogger augmentedLogger = AddCallerPropertiesToLoggingContext(logger, memberName, filePath, lineNumber, nameof(LogActionResponse));

        _logActionResponse(augmentedLogger, memberName, exception);
    }

    public static void LogTraceTime(this Microsoft.Extensions.Logging.ILogger logger,
                                    System.Diagnostics.Stopwatch watch,
                                    [CallerMemberName] string memberName = unknownMemberName,
                                    [CallerFilePath] string filePath = unknownFilePath,
                                    [CallerLineNumber] int lineNumber = defaultLineNumber)
    {
        // Stopping first freezes ElapsedMilliseconds so the logging work is not counted; for
        // example, a watch started 250 ms earlier logs that the caller took 250 milliseconds to
        // complete.
        watch.Stop();

        ILogger augmentedLogger = AddCallerPropertiesToLoggingContext(logger, memberName, filePath, lineNumber, nameof(LogTraceTime));

        _traceTime(augmentedLogger, memberName, watch.ElapsedMilliseconds, null /*exception*/);

        // Restart zeroes the watch and starts it again, so a later call with the same watch
        // reports only the time since this one, letting a single stopwatch time consecutive steps.
        watch.Restart();
    }

    /// <summary>
    /// The caller's values arrive as ordinary arguments, while callerMemberName receives the name
    /// of the public extension method, passed explicitly with nameof.
    /// </summary>
    private static ZentavexMsILogger AddCallerPropertiesToLoggingContext(Microsoft.Extensions.Logging.ILogger logger,
                                                                    string callerMemberNamePassedOn,
                                                                    string callerFilePathPassedOn,
                                                                    int callerLineNumberPassedOn,
                                                                    [CallerMemberName] string callerMemberName = unknownMemberName)
    {
        ZentavexMsILogger augmentedLogger = new ZentavexMsILogger(logger);

        augmentedLogger.AddCallerPropertyToLoggingContext(callerFilePathPassedOn, "CallerFilePath");

        if (callerLineNumberPassedOn == defaultLineNumber)
        {
            augmentedLogger.AddCallerPropertyToLoggingContext(unknownLineNumber, "CallerLineNumber");
        }
        else
        {
            augmentedLogger.AddCallerPropertyToLoggingContext(callerLineNumberPassedOn, "CallerLineNumber");
        }

        // An unchanged default means no caller name was supplied; the debug message is written
        // through the augmented logger, so it also carries the file and line scopes.
        if (string.Equals(callerMemberNamePassedOn, unknownMemberName))
        {
            augmentedLogger.LogDebug("The " + callerMemberName
                                     + " method was called and the CallerMemberName could not be found.");
        }

        return augmentedLogger;
    }


}
