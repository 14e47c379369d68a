/*
 * Holds a postal address as plain strings, with State stored as text rather than the State enum.
 * ToString renders the address on one line, with commas between the parts and a space before the
 * zip code.
 */
namespace ZENTAVEX.Models
{
    public class StreetAddress
    {
        public string StreetAddress1 { get; set; }
        public string StreetAddress2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }        
        public string ZipCode { get; set; }

        public override string ToString()
        {
            // A blank second line is dropped, so the output never has an empty ", ," segment.
            if (string.IsNullOrWhiteSpace(StreetAddress2))
            {
                return string.Format("{0}, {1}, {2} {3}", StreetAddress1, City, State, ZipCode);
            }
            else
            {
                return string.Format("{0}, {1}, {2}, {3} {4}", StreetAddress1, StreetAddress2, City, State, ZipCode);
            }
        }
    }
}
