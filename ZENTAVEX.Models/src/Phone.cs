/*
 * Holds a phone number, an optional extension and a phone type, and builds a display form from the
 * number's digits. FormattedNumber strips every non-digit and then lays the digits out by count.
 * Ten digits become an area code in parentheses followed by three-dash-four, and seven digits
 * become three-dash-four. The extension is added only in those two layouts.
 */
using ZENTAVEX.Models.Enums;
using System.Text;

namespace ZENTAVEX.Models
{
    public class Phone
    {
        /// <summary>
        /// Number is kept as entered; only FormattedNumber normalizes it.
        /// </summary>
        public string Number { get; set; }        
        public string Extension { get; set; }        
        public PhoneType PhoneType { get; set; }

        /// <summary>
        /// Returns null for a blank number. Numbers of 10 or 7 digits are formatted, whatever
        /// separators they hold, and any other number is returned unchanged.
        /// </summary>
        public string FormattedNumber
        {
            get
            {
                if (string.IsNullOrWhiteSpace(Number))
                {
                    return null;
                }

                var formatted = new StringBuilder();                
                // Only digits are kept, and the length checks below count them.
                char[] chars = Number.ToCharArray().Where(c => char.IsDigit(c)).ToArray();

                // For example, "555.555.0142" gives "(555)555-0142", with no space after the
                // closing parenthesis. An 11-digit input such as "1-555-555-0142" goes to the else
                // branch and comes back unchanged, and its extension is not shown.
                if (chars.Length == 10)
                {
                    formatted.Append("(");
                    formatted.Append(chars[0]);
                    formatted.Append(chars[1]);
                    formatted.Append(chars[2]);
                    formatted.Append(")");
                    formatted.Append(chars[3]);
                    formatted.Append(chars[4]);
                    formatted.Append(chars[5]);
                    formatted.Append("-");
                    formatted.Append(chars[6]);
                    formatted.Append(chars[7]);
                    formatted.Append(chars[8]);
                    formatted.Append(chars[9]);

                    if (!string.IsNullOrWhiteSpace(Extension))
                    {
                        // The extension is appended as stored, not reduced to digits, so Extension
                        // "x12" gives "(555)555-0142 Ex.: x12".
                        formatted.Append(" Ex.: " + Extension);
                    }
                }
                else if (chars.Length == 7)
                {
                    // For example, "555 0142" gives "555-0142".
                    formatted.Append(chars[0]);
                    formatted.Append(chars[1]);
                    formatted.Append(chars[2]);
                    formatted.Append("-");
                    formatted.Append(chars[3]);
                    formatted.Append(chars[4]);
                    formatted.Append(chars[5]);
                    formatted.Append(chars[6]);

                    if (!string.IsNullOrWhiteSpace(Extension))
                    {
                        formatted.Append(" Ex.: " + Extension);
                    }
                }
                else
                {
                    // Any other number of digits is returned exactly as stored.
                    return Number;
                }

                return formatted.ToString();
            }
        }
    }
}
