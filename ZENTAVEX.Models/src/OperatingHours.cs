/*
 * Holds opening hours for one day of the week: nullable start and end times, plus a flag for
 * 24-hour service.
 */
namespace ZENTAVEX.Models
{
    public class OperatingHours
    {
        public long? Id { get; set; }
        public DayOfWeek Day { get; set; }
        public DateTime? StartTime { get; set; }
        public DateTime? EndTime { get; set; }
        public bool Is24Hour { get; set; }
    }
}
