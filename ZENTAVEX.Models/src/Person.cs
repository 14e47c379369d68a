/*
 * Holds a person's name parts. ToString joins them with single spaces and leaves out a blank
 * middle name.
 */
namespace ZENTAVEX.Models
{
    public class Person
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MiddleName { get; set; }

        public override string ToString()
        {
            // A whitespace-only middle name counts as blank, so "Ann", " ", "Lee" gives "Ann Lee".
            if (string.IsNullOrWhiteSpace(MiddleName))
            {
                return string.Format("{0} {1}", FirstName, LastName);
            }

            return string.Format("{0} {1} {2}", FirstName, MiddleName, LastName);
        }
    }
}
