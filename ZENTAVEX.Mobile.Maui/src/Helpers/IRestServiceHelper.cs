/*
 * Contract for setting the base URL that REST calls use.
 */
namespace ZENTAVEX.Mobile.Maui.Helpers;

public interface IRestServiceHelper
{
    void SetBaseUrl(string url);
}
