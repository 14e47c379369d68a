/*
 * A street address that also carries a premise code, which the inherited ToString does not
 * include.
 */
namespace ZENTAVEX.Models
{
    public class PremiseAddress : StreetAddress
    {
        public string PremiseCode { get; set; }
    }
}
