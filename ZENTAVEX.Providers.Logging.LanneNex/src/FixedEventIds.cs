/*
 * Holds the shared event ids, each pairing a numeric id with a name, that the logging extension
 * methods attach to the messages they write.
 */
using Microsoft.Extensions.Logging;

namespace ZENTAVEX.Providers.Logging.LanneNex.Extensions;

public static class FixedEventIds
{
    public static EventId GeneralEventId = new EventId(4000, "General");
    public static EventId ActionEventId = new EventId(2000, "Action");
    public static EventId ActionResponseEventId = new EventId(2100, "Action Response");
    public static EventId WarningEventId = new EventId(3000, "Warning");
    public static EventId ErrorEventId = new EventId(1000, "Error");
}
