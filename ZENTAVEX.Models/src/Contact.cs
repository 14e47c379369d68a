/*
 * Holds one contact's name, optional email and phone, mailing address as a StreetAddress, and
 * whether this contact is primary.
 */
namespace ZENTAVEX.Models
{
    public class Contact
    {
        public long? Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string? Email { get; set; }
        public string? Phone { get; set; }
        public StreetAddress MailingAddress { get; set; }
        public bool IsPrimary { get; set; }
    }
}
