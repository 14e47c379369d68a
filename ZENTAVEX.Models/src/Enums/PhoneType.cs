/*
 * Lists kinds of phone number; Unspecified is value 0, so it is the default.
 */
namespace ZENTAVEX.Models.Enums
{
    public enum PhoneType
    {
        Unspecified,
        Home,
        Work,
        CellPhone
    }
}
