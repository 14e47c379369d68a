namespace ZENTAVEX.Mobile.Maui.Services;

public static class Device
{
    private const string deviceIdKey = "DeviceId";

    /// <summary>
    /// An id made once for this install and kept in the preferences, so it is the same on every
    /// call and every start.
    /// </summary>
    public static string GetDeviceId()
    {
        var deviceId = Preferences.Get(deviceIdKey, null);
        if (deviceId is null)
        {
            deviceId = Guid.NewGuid().ToString();
            Preferences.Set(deviceIdKey, deviceId);
        }
        return deviceId;
    }

    /// <summary>
    /// Removes the cookie from the embedded browser's cookie store, so the next sign-in there
    /// starts without that session.
    /// </summary>
    public static void RemoveCookieFromEmbeddedBrowser(string domain, string cookieName)
    {
#if ANDROID
        var cookieManager = Android.Webkit.CookieManager.Instance!;
        cookieManager.SetCookie($"https://{domain}", $"{cookieName}=; Max-Age=0");
        cookieManager.Flush();
#endif
    }
}
