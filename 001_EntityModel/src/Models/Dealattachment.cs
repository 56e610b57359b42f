/*
 * Stores one attached file's name, extension, optional size and creator against a deal number and
 * an activity number, with its creation time.
 */
using NodaTime;

namespace EntityModel.Models;

public partial class Dealattachment
{
    public int Recno { get; set; }

    public long Dealrecno { get; set; }

    public long Activityrecno { get; set; }

    public string Filename { get; set; } = null!;

    public int? Size { get; set; }

    public long? Createdbyrecno { get; set; }

    public LocalDateTime Creationdate { get; set; }

    public string? Fileextension { get; set; }
}
