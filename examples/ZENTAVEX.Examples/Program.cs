// How a caller uses each library part: dotnet run --project examples/ZENTAVEX.Examples [extensions|logging|attachment] [input]
using System.Diagnostics;
using Microsoft.Extensions.Logging;
using StandInPhone;
using ZENTAVEX.Extensions;
using ZENTAVEX.Mobile.Maui;
using ZENTAVEX.Mobile.Maui.Services.Interfaces;
using ZENTAVEX.Mobile.Maui.ViewModels;
using ZENTAVEX.Models.Extensions;
using ZENTAVEX.Providers.Logging.LanneNex.Extensions;

// The first argument picks extensions, logging or attachment, and with none all three run; the
// second, if given, replaces the sample account number or drive folder.
var example = args.FirstOrDefault() ?? "all";
var input = args.Skip(1).FirstOrDefault();

if (example is "all" or "extensions")
{
    // 002 and 004: an account number and a phone number as a customer types them.
    var account = input ?? "2134-5678-9012-3456";
    Console.WriteLine($"account {account}: masked {account.MaskData()}, formatted {account.FormatAccountNumber()}, company {account.GetCompanyFromBillingAccountNumber()}");
    Console.WriteLine($"zip 74101-1234 splits into {"74101-1234".SplitZipCode()}");
    Console.WriteLine($"phone 1 (555) 123-4567 is {new ZENTAVEX.Models.Phone { Number = "1 (555) 123-4567".StripPhoneNumberFormatting() }.FormattedNumber}");
}

if (example is "all" or "logging")
{
    // 005: the scopes each extension adds, as a console logger with scopes shows them.
    using var factory = LoggerFactory.Create(logging => logging.AddJsonConsole(o => o.IncludeScopes = true).SetMinimumLevel(LogLevel.Trace));
    var logger = factory.CreateLogger("Payments");
    logger.LogAction();
    // Started just before the payment log, so that call falls inside the span handed to
    // LogTraceTime.
    var watch = Stopwatch.StartNew();
    logger.LogObject(new { Account = "2134-5678", Amount = 42.10 }, "Payment").ForTopic("Billing").LogInformation("Payment sent");
    logger.LogTraceTime(watch);
}

if (example is "all" or "attachment")
{
    // 003: an attachment chosen from OneDrive (here a local folder) through the file browser.
    var drive = input is not null && Directory.Exists(input) ? input : ExampleDrive();
    using var phone = new Phone(Directory.CreateTempSubdirectory("zentavex-example").FullName, Console.WriteLine);
    phone.Start(createApp: () =>
    {
        var builder = MauiApp.CreateBuilder().UseMauiApp<ExampleApp>();
        builder.Services.AddAttachmentService();
        // Registered after AddAttachmentService, so with Microsoft's container this instance is
        // the one resolved for IMSGraphService even if that call registered another, and the file
        // browser lists the folder.
        builder.Services.AddSingleton<IMSGraphService>(new LocalDrive(drive));
        return builder.Build();
    });

    var attachments = phone.App.Services.GetRequiredService<IAttachmentService>();
    // The task is discarded rather than awaited so the steps below can go on and make the choices;
    // the callback prints the attachment once one is handed back.
    _ = attachments.AddAttachment(a => Console.WriteLine($"attachment: {a.AttachmentFileName} ({a.FileType}, {a.FileSize} bytes), OneDrive file {a.OneDriveFileId} of {a.OneDriveUserId}"));
    phone.Settle();
    phone.Answer("OneDrive");

    // The cast throws if the page now shown is not bound to a FileDirectoryViewModel.
    var browser = (FileDirectoryViewModel)Shell.Current.CurrentPage.BindingContext;
    // Source stays null until the browser's LoadRootAsync has set it, so the condition turns true
    // once the root listing has arrived.
    phone.Dispatcher.Run(TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(5), () => browser.Source is not null);
    Console.WriteLine($"file browser: {string.Join(", ", browser.Source.Select(i => i.Item.Name))}");
    // Entries come sorted by name, so in the sample drive "Bills" (a folder) comes before
    // "meter-reading.jpg", which is the first entry with no Folder and is handed back; a drive
    // whose root holds no files makes First throw.
    browser.ItemTappedCommand.Execute(browser.Source.First(i => i.Item.Folder is null));
    phone.Settle();
}

static string ExampleDrive()
{
    // The drive reports file lengths as sizes: november.pdf gives 8 bytes, meter-reading.jpg gives
    // 4, and Bills a child count of 1.
    var drive = Directory.CreateTempSubdirectory("zentavex-drive").FullName;
    Directory.CreateDirectory(Path.Combine(drive, "Bills"));
    File.WriteAllText(Path.Combine(drive, "Bills", "november.pdf"), "%PDF-1.4");
    File.WriteAllText(Path.Combine(drive, "meter-reading.jpg"), "4521");
    return drive;
}

/// <summary>
/// An app with a Shell, as the shared library's pages expect.
/// </summary>
class ExampleApp : Application
{
    /// <summary>
    /// The root is a Shell with one empty page, since the return navigation goes through
    /// Shell.Current.
    /// </summary>
    protected override Window CreateWindow(IActivationState? activationState) =>
        new(new Shell { Items = { new ShellContent { Content = new ContentPage() } } });
}
