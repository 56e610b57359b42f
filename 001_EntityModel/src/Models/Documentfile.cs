/*
 * Describes a stored document or link: its title, file name, URL, extension, category, tags, size
 * and visibility, an optional customer and entity type, its creator and its timestamps.
 */
using NodaTime;

namespace EntityModel.Models;

public partial class Documentfile
{
    public int Recno { get; set; }

    public string? Title { get; set; }

    public string? Filename { get; set; }

    public string? Fileurl { get; set; }

    public string? Fileextension { get; set; }

    public string? Categoryname { get; set; }

    public LocalDateTime Creationdate { get; set; }

    public LocalDateTime Lastmodifieddate { get; set; }

    public long Createdbyrecno { get; set; }

    public string Createdbyname { get; set; } = null!;

    public int Filesize { get; set; }

    public string? Tags { get; set; }

    /// <summary>
    /// Ispublic is an int while IsLink is a nullable bool, so the two flags must be tested in
    /// different ways.
    /// </summary>
    public int Ispublic { get; set; }

    public string? CustCode { get; set; }

    public bool? IsLink { get; set; }

    public int? EntityType { get; set; }
}
