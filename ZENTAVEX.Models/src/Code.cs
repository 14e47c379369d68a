/*
 * Pairs an optional numeric id with an optional text description.
 */
namespace ZENTAVEX.Models
{
    public class Code
    {
        public long? Id { get; set; }
        public string? Description { get; set; }
    }
}
