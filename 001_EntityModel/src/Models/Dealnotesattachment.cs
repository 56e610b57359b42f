/*
 * Stores one file attached to a deal note, keyed by both the deal number and the note number, with
 * its name, extension, optional size, creator and creation time.
 */
using NodaTime;

namespace EntityModel.Models;

public partial class Dealnotesattachment
{
    public int Recno { get; set; }

    public long Dealrecno { get; set; }

    public long Dealnotesrecno { get; set; }

    public string Filename { get; set; } = null!;

    public int? Size { get; set; }

    public long? Createdbyrecno { get; set; }

    public LocalDateTime Creationdate { get; set; }

    public string? Fileextension { get; set; }
}
