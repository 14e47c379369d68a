/*
 * Settings for a REST client: its base address and a timeout that defaults to one minute.
 */
namespace ZENTAVEX.Mobile.Maui.Models;

public class RestServiceOptions
{
    public double TimeoutMilliseconds { get; set; } = 60000;

    public required string BaseAddress { get; set; }
}
