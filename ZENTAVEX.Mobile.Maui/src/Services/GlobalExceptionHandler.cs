using ZENTAVEX.Mobile.Maui.Helpers;
using ZENTAVEX.Mobile.Maui.Services.ExceptionHandler;

namespace ZENTAVEX.Mobile.Maui.Services
{
    public static class GlobalExceptionHandler
    {
        private static readonly System.Text.Json.JsonSerializerOptions exceptionSerializerOptions = new()
        {
            // This will be needed to serialize and deserialize exceptions since they can have
            // private fields or fields of types that cannot be serialized and deserialized.
            // Without it, an exception will be written incorrectly to the logfile or read incorrectly
            // from the file.
            Converters = { new ExceptionConverter() }
        };
        /// <summary>
        /// Shared by write, read and clear, always resolved under AppDataDirectory.
        /// </summary>
        private const string crashLogFile = "crashlog.txt";

        public static event UnhandledExceptionEventHandler? UnhandledException;

        /// <summary>
        /// Runs on first use of the class, such as a HandleCrashLog call, so no handlers are wired
        /// before that.
        /// </summary>
        static GlobalExceptionHandler()
        {
            // wireup unhandled exception handler
            AppDomain.CurrentDomain.UnhandledException += (sender, args) => UnhandledException?.Invoke(sender, args);


            // for .net MAUI
            TaskScheduler.UnobservedTaskException += (sender, args) =>
                UnhandledException?.Invoke(
                sender,
                new UnhandledExceptionEventArgs(args.Exception, false));

            // set up platform specific exception handler
            PlatformSpecificExceptionHandlerSetup();
        }

        private static void PlatformSpecificExceptionHandlerSetup()
        {
#if ANDROID
            Android.Runtime.AndroidEnvironment.UnhandledExceptionRaiser += (sender, args) =>
            {
                // Leaving it unhandled lets the Android runtime still end the process; the log is
                // only a record, and true marks the exception as terminating.
                args.Handled = false;
                UnhandledException?.Invoke(sender, new UnhandledExceptionEventArgs(args.Exception, true));
            };

            // Java-side throwables that no thread caught reach the same event as the .NET ones.
            Java.Lang.Thread.DefaultUncaughtExceptionHandler = new CustomUncaughtExceptionHandler(throwable =>
                UnhandledException?.Invoke(null, new UnhandledExceptionEventArgs(throwable, true)));
#endif
        }

        public static MauiAppBuilder HandleCrashLog(this MauiAppBuilder builder, Func<Crashlog, bool> handleCrashLog)
        {
            try
            {
                // Removing before adding keeps a single subscription when this is called more than
                // once, so one crash is not written twice.
                UnhandledException -= OnUnhandledException;
                UnhandledException += OnUnhandledException;

                LifecycleHelper.LifecycleHelper.OnStartup(builder, async () =>
                {
                    try
                    {
                        // read crashlog during startup OnStartup is appropriate time
                        // because at this point there is an android context that the function does not need itself to get
                        // to get App.Current.MainPage
                        var crashLog = await ReadCrashLogFromFileAsync();
                        // The file is deleted only when the callback returns true; otherwise the
                        // same log is offered again at the next start until a newer crash
                        // overwrites it.
                        if (crashLog != null && handleCrashLog(crashLog))
                        {
                            ClearCrashLogFile();
                        }
                    }
                    catch (Exception)
                    {
                        // we might safely ignore exception here thrown by opening files... as they might never exist
                        // or could not be deleted
                        // if we fail here, no crash log handling will take place
                    }
                });
            }
            catch (Exception)
            {
                // we might safely ignore exception here thrown by opening files... as they might never exist
                // or could not be deleted
                // if we fail here, no crash log handling will take place
            }
            return builder;
        }

        private static async void OnUnhandledException(object s, UnhandledExceptionEventArgs e)
        {
            await WriteCrashLogToFileAsync(s, e);
        }

        private static async Task WriteCrashLogToFileAsync(object sender, UnhandledExceptionEventArgs e)
        {
            string? jsonString;
            try
            {
                // write crash info to file
                var exception = e.ExceptionObject as Exception;
                // The exception is null when ExceptionObject is not an Exception.
                var crashLog = new Crashlog(exception);
                jsonString = System.Text.Json.JsonSerializer.Serialize(crashLog, exceptionSerializerOptions);
            }
            catch (System.Text.Json.JsonException jsonException)
            {
                // This plain text is not valid JSON, so the reader's deserialize fallback wraps
                // the whole text in a new Exception and it still reaches the callback.
                jsonString = $"Exception could not be serialized: {jsonException.Message}";
            }

            try
            {
                var filePath = Path.Combine(FileSystem.Current.AppDataDirectory, crashLogFile);
                // File.Create truncates an existing file, so only the most recent crash is kept.
                using var outputStream = File.Create(filePath);
                using var streamWriter = new StreamWriter(outputStream);
                await streamWriter.WriteAsync(jsonString);
            }
            catch
            {
                // failure of writing is so early that there would not be such procedure where we could use any exception handling routine easily
                // if we fail here, no crash log handling will take place
            }
        }

        private static async Task<Crashlog?> ReadCrashLogFromFileAsync()
        {
            var filePath = Path.Combine(FileSystem.Current.AppDataDirectory, crashLogFile);
            if (File.Exists(filePath))
            {
                using var inputStream = File.OpenRead(filePath);
                using var reader = new StreamReader(inputStream);
                var jsonString = await reader.ReadToEndAsync();
                // An empty or whitespace file counts as no crash log and is left in place.
                if (string.IsNullOrWhiteSpace(jsonString))
                {
                    return null;
                }

                try
                {
                    return System.Text.Json.JsonSerializer.Deserialize<Crashlog?>(jsonString, exceptionSerializerOptions);
                }
                catch (Exception ex) when (ex is System.Text.Json.JsonException or ArgumentNullException)
                {
                    // In case exception object cannot be deserialized - the crashlog file is invalid and containes the error message in it's content.
                    // Such exception is usable and should be reported by the caseHandling anyway.
                    return new Crashlog(new Exception($"Exception could not be deserialized: {jsonString}"));
                }
            }
            return null;
        }

        private static void ClearCrashLogFile()
        {
            var filePath = Path.Combine(FileSystem.Current.AppDataDirectory, crashLogFile);
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }
    }
}
