// Stand-in for Microsoft.Maui.Maps (not served by NuGet here): only the MapType enum that 003's MapLayerMenu uses.
namespace Microsoft.Maui.Maps;

public enum MapType
{
    Street,
    Satellite,
    Hybrid
}
