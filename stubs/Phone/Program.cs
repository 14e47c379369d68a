// Starts the app on the stand-in phone with the stand-in logging API, then reads the user's
// actions from standard input, one a line:
//   <url>                          tap that link in the portal
//   <button text>                  answer the open dialog
//   cancel                         tap Cancel on the open popup
//   blob <url> <mime type> <file>  the page holds that blob (for a blob: link)
//   pick <file>                    the next camera/gallery/file pick chooses that file
//   crash                          end with an unhandled exception (also: --crash after the input)
//   # ...                          a comment
// The phone's storage is kept in --storage DIR (default: a folder in the temp folder), so the next
// start finds the crash log, the preferences and the saved files.
using StandInPhone;

var storage = args.SkipWhile(a => a != "--storage").Skip(1).FirstOrDefault()
    ?? Path.Combine(Path.GetTempPath(), "zentavex-phone");

using var loggingApi = new LoggingApi();
loggingApi.Received += entry => Console.WriteLine($"logging API received: [{entry.Severity}] {entry.Message}");

using var phone = new Phone(storage, Console.WriteLine);
phone.Start(loggingApi.BaseUrl);

string? line;
while ((line = Console.ReadLine()) is not null)
{
    line = line.Trim();
    if (line.Length == 0 || line.StartsWith('#'))
        continue;

    Console.WriteLine($"> {line}");
    if (phone.OpenDialog is not null)
        phone.Answer(line);
    else if (line == "cancel")
        phone.TapCancel();
    else if (line.StartsWith("blob "))
    {
        var parts = line.Split(' ', 4);
        phone.AddBlob(parts[1], parts[2], parts[3]);
    }
    else if (line.StartsWith("pick "))
        phone.Picks.Enqueue(line[5..]);
    else if (line == "crash")
        phone.Crash();
    else
        phone.Tap(line);
}

if (args.Contains("--crash"))
    phone.Crash();

// Lets a batch already on its way reach the logging API.
phone.Dispatcher.Run(TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(2));
