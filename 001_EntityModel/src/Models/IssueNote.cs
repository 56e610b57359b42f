/*
 * Stores a note on an issue; CreationDate is a NodaTime Instant, a global moment rather than a
 * local date and time.
 */
using NodaTime;

namespace EntityModel.Models;

public partial class IssueNote
{
    public int RecNo { get; set; }

    public long? IssueId { get; set; }

    public string? Note { get; set; }

    public Instant CreationDate { get; set; }

    public string? CreatedByUserId { get; set; }
}
