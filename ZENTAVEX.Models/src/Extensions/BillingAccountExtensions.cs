using ZENTAVEX.Models.Enums;

namespace ZENTAVEX.Models.Extensions
{
    /// <summary>
    /// Maps billing account numbers to operating companies.
    /// </summary>
    public static class BillingAccountExtensions
    {
        /// <summary>
        /// Retrieves the CompanyShortName from the first two digits of the Billing Account Number
        /// </summary>
        /// <param name="billingAccountNumber"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentException"></exception>
        public static CompanyShortName GetCompanyFromBillingAccountNumber(this string billingAccountNumber)
        {
            // Blank input, or input shorter than two characters once trimmed, throws before the
            // prefix is read.
            if (string.IsNullOrWhiteSpace(billingAccountNumber) || billingAccountNumber.Trim().Length < 2)
            {
                throw new ArgumentException("billingAccountNumber must be at least 2 digits long to determine company.");
            }

            switch (billingAccountNumber.Trim().Substring(0, 2))
            {
                case "21":
                    return CompanyShortName.ONG;
                case "51":
                    return CompanyShortName.OBSANIX;
                case "91":
                    return CompanyShortName.BELNEZA;
                // ZENTAVEX has no prefix here, so it is never returned. Any prefix not listed
                // throws.
                default:
                    throw new ArgumentException("billingAccountNumber did not match any known company.");
            }
        }
    }
}
