/*
 * Entity row describing one file on a lead note: its name, extension, optional size and creator,
 * and a LocalDateTime creation stamp. No file bytes are held in this class.
 */
namespace EntityModel.Models;

public partial class Leadnotesattachment
{
    public int Recno { get; set; }

    public long Leadrecno { get; set; }

    public long Leadnotesrecno { get; set; }

    public string Filename { get; set; } = null!;

    public int? Size { get; set; }

    public long? Createdbyrecno { get; set; }

    public NodaTime.LocalDateTime Creationdate { get; set; }

    public string Fileextension { get; set; } = null!;
}
