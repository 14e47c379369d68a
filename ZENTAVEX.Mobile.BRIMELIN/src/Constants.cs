namespace ZENTAVEX.Mobile.BRIMELIN;

public static class Constants
{
    #region Urls

    static string protocol = "https://";
	static string route = "www";
	static string site = "gasutility.example";
	internal static string WebUrl = $"{protocol}{route}.{site}";
    internal static string LoginUrl = $"{WebUrl}/Login";

#if PROD || PROD_TEST
    internal static string LoggingApiRoute = "https://loggingapi.gasutility.example";
#else
    internal static string LoggingApiRoute = "https://loggingapi-dev.gasutility.example";
#endif
    internal static string LoggingApiUrl = $"{LoggingApiRoute}/api/v1/QueueLog/";

    internal static readonly string[] AllowedInAppUrls = [
            "https://www.google.com/recaptcha/",
            "https://cdn.appdynamics.com",
            "https://paymentapi.gasutility.example/prod/api/",
            "https://api.i3verticals.com",
            "https://content.i3verticals.com",
            "https://paypal.com/",
            "https://www.paypal.com/",
            "https://api-rn.paypal.com/",
            "https://www.paypalobjects.com/",
            "https://c.paypal.com/",
            "https://www.recaptcha.net",
            "https://api.venmo.com/",
            "https://content-dev.i3verticals.com",
            "https://paymentapi-dev.gasutility.example/dev/api/",
            "https://sandbox.paypal.com",
            "https://www.sandbox.paypal.com",
            "https://ipn2.paymentus.com/",
            "https://secure2.paymentus.com/",
		];

    internal static readonly string[] BlockedUrls = [
            "about:blank",
        ];


    #endregion
}
