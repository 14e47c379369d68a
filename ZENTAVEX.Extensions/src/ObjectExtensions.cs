/*
 * Converts loosely typed values into numbers, dates, booleans and GUIDs by parsing the text of
 * value.ToString() with the framework's TryParse methods. A null reference, blank text or text
 * that fails to parse gives the caller's fallback, or null or default, rather than an exception.
 * Parsing uses the current culture, so decimal separators and date order follow the thread's
 * settings. The date methods differ only in whether a result in the midnight hour is shifted to
 * noon and whether failure yields null or DateTime's default.
 */
using System;

namespace ZENTAVEX.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Double parsing accepts decimals, exponents and group separators, so "1,234.5" gives
        /// 1234.5 under an English culture.
        /// </summary>
        public static double AsDouble(this object value, double defaultValue = 0)
        {
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
                return defaultValue;

            if (double.TryParse(value.ToString(), out var parsedValue))
                return parsedValue;

            return defaultValue;
        }
        /// <summary>
        /// Integer parsing rejects fractional and grouped text: "12.0" or "1,000" returns the
        /// fallback, as does any value outside the long range.
        /// </summary>
        public static long AsInt64(this object value, long defaultValue = 0)
        {
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
                return defaultValue;

            if (long.TryParse(value.ToString(), out var parsedValue))
                return parsedValue;

            return defaultValue;
        }

        public static decimal AsDecimal(this object value, decimal defaultValue = 0)
        {
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
                return defaultValue;

            if (decimal.TryParse(value.ToString(), out var parsedValue))
                return parsedValue;

            return defaultValue;
        }

        /// <summary>
        /// The fallback itself defaults to null, so callers can tell unparseable input from a real
        /// zero.
        /// </summary>
        public static decimal? AsNullableDecimal(this object value, decimal? defaultValue = null)
        {
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
                return defaultValue;

            if (decimal.TryParse(value.ToString(), out var parsedValue))
                return parsedValue;

            return defaultValue;
        }
        public static double? AsNullableDouble(this object value, double? defaultValue = null)
        {
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
                return defaultValue;

            if (double.TryParse(value.ToString(), out var parsedValue))
                return parsedValue;

            return defaultValue;
        }

        public static int? AsNullableInt(this object value, int? defaultValue = null)
        {
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
                return defaultValue;

            if (int.TryParse(value.ToString(), out var parsedValue))
                return parsedValue;

            return defaultValue;
        }
        public static long? AsNullableInt64(this object value, long? defaultValue = null)
        {
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
                return defaultValue;

            if (long.TryParse(value.ToString(), out var parsedValue))
                return parsedValue;

            return defaultValue;
        }
        /// <summary>
        /// Same rules as AsInt64 but for 32-bit values: "3000000000" overflows int, TryParse fails
        /// and the fallback is returned.
        /// </summary>
        public static int AsInt(this object value, int defaultValue = 0)
        {
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
                return defaultValue;

            if (int.TryParse(value.ToString(), out var parsedValue))
                return parsedValue;

            return defaultValue;
        }

        /// <summary>
        /// Takes a string rather than an object and skips the blank check; a null or non-matching
        /// string makes TryParseExact fail and yields null. With a null provider the MMM month
        /// abbreviations are read in the current culture, and AllowWhiteSpaces lets padding around
        /// the text pass.
        /// </summary>
        public static DateTime? AsExactDateTime(this string value, string format = "dd-MMM-yyyy")
        {
            if(!DateTime.TryParseExact(value, format, null, System.Globalization.DateTimeStyles.AllowWhiteSpaces, out var dateTime))
                return null;

            return dateTime;
        }

        /// <summary>
        /// Returns default(DateTime), which is DateTime.MinValue, for blank or unparseable text
        /// instead of taking a fallback parameter.
        /// </summary>
        public static DateTime AsDateTime(this object value)
        {
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
                return default;

            if (DateTime.TryParse(value.ToString(), out var parsedValue))
                return parsedValue;

            return default;
        }

        public static DateTime AsDate(this object value)
        {
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
                return default;

            if (DateTime.TryParse(value.ToString(), out var parsedValue))
            {
                // A parsed time in the midnight hour moves to the noon hour: a date-only string
                // parsing to 00:00 becomes 12:00, and 00:30 becomes 12:30; other hours are left as
                // parsed.
                if (parsedValue.Hour == 0)
                    parsedValue = parsedValue.AddHours(12);

                return parsedValue;
            }

            return default;
        }

        /// <summary>
        /// Like AsDateTime, but blank or unparseable input gives null rather than MinValue.
        /// </summary>
        public static DateTime? AsNullableDateTime(this object data)
        {
            if (data == null || string.IsNullOrWhiteSpace(data.ToString()))
                return null;

            if (DateTime.TryParse(data.ToString(), out var parsedValue))
                return parsedValue;

            return null;
        }

        public static DateTime? AsNullableDate(this object data)
        {
            if (data == null || string.IsNullOrWhiteSpace(data.ToString()))
                return null;

            if (DateTime.TryParse(data.ToString(), out var parsedValue))
            {
                // Same midnight-to-noon shift as AsDate.
                if (parsedValue.Hour == 0)
                    parsedValue = parsedValue.AddHours(12);

                return parsedValue;
            }

            return null;
        }

        /// <summary>
        /// "true"/"false" in any case parse directly; "1" maps to true and "0" to false; any other
        /// text gives the fallback.
        /// </summary>
        public static bool AsBoolean(this object value, bool defaultValue = false)
        {
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
                return defaultValue;

            if (bool.TryParse(value.ToString(), out var parsedValue))
                return parsedValue;

            // The match is exact, so " 1" or "yes" falls through to the fallback.
            return value.ToString() switch
            {
                "1" => true,
                "0" => false,
                _ => defaultValue,
            };
        }


        /// <summary>
        /// With no fallback given, unparseable input yields Guid.Empty.
        /// </summary>
        public static Guid AsGuid(this object value, Guid defaultValue = default)
        {
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
                return defaultValue;

            if (Guid.TryParse(value.ToString(), out var parsedValue))
                return parsedValue;

            return defaultValue;
        }
    }
}
