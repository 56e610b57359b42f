/*
 * Stores a titled note against a customer, with its author, creation time and action-required
 * flag, plus unstored display fields for the author's name, initials and a view of the note.
 */
using NodaTime;
using System.ComponentModel.DataAnnotations.Schema;

namespace EntityModel.Models;

public partial class Customernote
{
    public int RecNo { get; set; }

    /// <summary>
    /// CustCode links the note to its customer; null! only quiets the compiler, so a new instance
    /// holds null until the value is set.
    /// </summary>
    public string CustCode { get; set; } = null!;

    public string? Title { get; set; }

    public string? Note { get; set; }

    public LocalDateTime? CreationDate { get; set; }

    public string? CreatedByUserId { get; set; }

    public bool? IsActionRequired { get; set; }

    [NotMapped]
    public string? avatarInitialCreated { get; set; }

    [NotMapped]
    public string? avatarInitialModified { get; set; }

    [NotMapped]
    public string? viewNote { get; set; }

    [NotMapped]
    public string? createdName { get; set; }
}
