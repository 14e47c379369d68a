/*
 * Serilog enricher that reads a string from MAUI Preferences under a given key and attaches it to
 * each log event as a property of that same name, adding nothing when no value is stored.
 */
using Serilog.Core;
using Serilog.Events;
using Microsoft.Maui.Storage;

namespace ZENTAVEX.Providers.Logging.LanneNex.Mobile.Enrichers
{
    public class ValueFromPreferenceEnricher : ILogEventEnricher
    {
        private readonly string key;
        public ValueFromPreferenceEnricher(string key)
        {
            this.key = key;
        }

        public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
        {
            string value = Preferences.Get(key, null);
            if (value != null)
            {
                var property = propertyFactory.CreateProperty(key, value);
                // Overwrites any property already on the event with this name.
                logEvent.AddOrUpdateProperty(property);
            }
        }
    }
}
