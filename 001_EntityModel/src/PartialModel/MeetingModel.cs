/*
 * Holds one meeting's details: a nullable NodaTime date with the time as separate text, location,
 * attendees as text for contacts, leads and users, purpose, objectives and agenda.
 */
using NodaTime;

namespace EntityModel.PartialModel
{
    public class MeetingModel
    {
        public LocalDateTime? Date { get; set; }
        public string Time { get; set; }
        public string Location { get; set; }
        public string ContactAttendees { get; set; }
        public string LeadAttendees { get; set; }
        public string UsertAttendees { get; set; }
        public string MeetingPurpose { get; set; }
        public string MeetingObjectives { get; set; }
        public string Agenda { get; set; }
    }
}
