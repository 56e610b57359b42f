/*
 * Entity row attaching an uploaded file's bytes to another record, which it identifies by the
 * EntityClass and EntityKey strings.
 */
using NodaTime;

namespace EntityModel.Models;

public partial class Itgfileattach
{
    public int Id { get; set; }

    public string? EntityClass { get; set; }

    public string? EntityKey { get; set; }

    public string? FileName { get; set; }

    public LocalDateTime? UploadTime { get; set; }

    public string? UploadUser { get; set; }

    public int? FileSize { get; set; }

    public string? Description { get; set; }

    public byte[]? File { get; set; }

    public bool? HideFromCustomer { get; set; }
    
    /// <summary>
    /// Unmapped display text for UploadTime; it is non-nullable with no initializer and nothing
    /// here fills it, so it stays null until a caller sets it.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.NotMapped]
    public string UploadTimeStr { get; set; }
}
