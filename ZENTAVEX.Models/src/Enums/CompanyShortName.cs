namespace ZENTAVEX.Models.Enums
{
    /// <summary>
    /// Operating company. ZENTAVEX is value 0, so an unset non-nullable field reads as ZENTAVEX.
    /// </summary>
    public enum CompanyShortName
    {
        ZENTAVEX,
        BELNEZA,
        ONG,
        OBSANIX
    }
}
