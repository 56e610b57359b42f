namespace EntityModel.Models
{
    /// <summary>
    /// One numbered line of a meeting's minutes; Crmactivityrecno names the meeting it belongs to.
    /// </summary>
    public partial class MeetingMinute
    {
        public long Recno { get; set; }
        public long? Crmactivityrecno { get; set; }
        public long? RelatedActivityRecno { get; set; }
        public int? LineNumber { get; set; }
        public string Description { get; set; }
    }
}
