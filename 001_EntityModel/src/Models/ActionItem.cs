using NodaTime;

namespace EntityModel.Models
{
    /// <summary>
    /// An action item of a meeting as the client sends and shows it; it is stored as a Crmactivity
    /// whose related_activity_recno is the meeting.
    /// </summary>
    public class ActionItem
    {
        public long recNo { get; set; }
        public string Subject { get; set; }
        public string Duedate { get; set; }
        public LocalDateTime? formattedDueDate { get; set; }
        public string Ownerrecno { get; set; }
        public string ownerName { get; set; }
        public int status { get; set; }
    }
}
