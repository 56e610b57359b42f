/*
 * Entity row logging one change to a lead: the change type as text, a zone-less LocalDateTime, and
 * an optional long for who made the change.
 */
namespace EntityModel.Models;

public partial class Leadchangelog
{
    public int Recno { get; set; }

    public long Leadrecno { get; set; }

    public string Changetype { get; set; } = null!;

    public NodaTime.LocalDateTime Chagedate { get; set; }

    public long? Changedbyrecno { get; set; }

    public string? Remarks { get; set; }
}
