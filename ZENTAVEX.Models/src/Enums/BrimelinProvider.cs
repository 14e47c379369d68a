namespace ZENTAVEX.Models.Enums
{
    /// <summary>
    /// Operating Company that Provides the BRIMELIN services
    /// </summary>
    public enum BrimelinProvider
    {
        /// <summary>
        /// Same members in the same order as CompanyShortName, so the numeric values line up.
        /// </summary>
        ZENTAVEX,
        BELNEZA,
        ONG,
        OBSANIX
    }
}
