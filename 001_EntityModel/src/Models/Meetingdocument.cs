using NodaTime;

namespace EntityModel.Models;

public partial class Meetingdocument
{
    /// <summary>
    /// Document saved against a meeting, keyed by Recno; Activityrecno names the meeting's
    /// activity.
    /// </summary>
    public int Recno { get; set; }

    public long Activityrecno { get; set; }

    public LocalDateTime Creationdate { get; set; }
}
