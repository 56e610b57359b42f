/*
 * Holds one contact record carrying a CustCode string, with a non-nullable Id that defaults to 0
 * and an optional LastMeeting date with no time zone.
 */
using NodaTime;

namespace EntityModel.Models
{
    public class StrcustrContact
    {
        public int Id { get; set; }
        public string CustCode { get; set; }
        public string Name { get; set; }
        public string Role { get; set; }
        public string Location { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public LocalDate? LastMeeting { get; set; }
        public string Notes { get; set; }
    }
}
