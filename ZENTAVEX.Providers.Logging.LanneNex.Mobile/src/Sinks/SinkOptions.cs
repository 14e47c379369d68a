/*
 * Reads the index and the metadata key names for the API sink from a configuration section, and
 * takes the application name from the running app rather than from configuration.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.ApplicationModel;

namespace ZENTAVEX.Providers.Logging.LanneNex.Mobile.Sinks;

public class SinkOptions
{
    public SinkOptions(IConfigurationSection configurationSection)
    {
        ApplicationName = AppInfo.Current.Name;
        Index = configurationSection.GetValue<string>("Index") ?? "web_logs";
        // Each child value of MetadataKeys becomes one key; the Select is lazy, so it runs
        // whenever the keys are enumerated.
        MetadataKeys = configurationSection.GetSection("MetadataKeys")?.GetChildren()?.Select(x => x?.Value);

        if (string.IsNullOrWhiteSpace(ApplicationName))
            throw new InvalidOperationException("Cannot create the sink because the configuration is invalid. Please include the ApplicationName sink configuration.");
    }

    public string ApplicationName { get; }
    public string Index { get; }
    public IEnumerable<string>? MetadataKeys { get; set; } = default!;
}
