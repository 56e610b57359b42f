/*
 * Entity row storing a whole file's bytes in Data, alongside its MIME type, name, extension and a
 * nullable long size.
 */
namespace EntityModel.Models;

public partial class Itgf
{
    public int FileId { get; set; }

    public string? MimeType { get; set; }

    public string? FileName { get; set; }

    public string? FileExt { get; set; }

    public long? FileSize { get; set; }

    public byte[]? Data { get; set; }
}
