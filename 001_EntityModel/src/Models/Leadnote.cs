/*
 * Entity row for a note on a lead, with a creation LocalDateTime and a creator user id. It also
 * has unmapped fields for attachments, display names, avatar initials and a linked activity's
 * summary.
 */
using System;
using System.Collections.Generic;
using NodaTime;
using System.ComponentModel.DataAnnotations.Schema;

namespace EntityModel.Models;

public partial class Leadnote
{
    public int RecNo { get; set; }

    public long LeadRecNo { get; set; }

    public string? Title { get; set; }

    public string? Note { get; set; }

    public NodaTime.LocalDateTime CreationDate { get; set; }

    public bool? IsActionRequired { get; set; }

    public string? CreatedByUserId { get; set; }
    /// <summary>
    /// Unmapped, so EF does not load it, and it stays null until a caller fills it.
    /// </summary>
    [NotMapped]
    public List<Leadnotesattachment> leadNotesAttachmentList { get; set; }
    [NotMapped]
    public string createdName { get; set; }
    [NotMapped]
    public string modifiedByName { get; set; }
    [NotMapped]
    public string avatarInitialCreated { get; set; }
    [NotMapped]
    public string avatarInitialModified { get; set; }
    [NotMapped]
    public string crmActivitySubject { get; set; }
    [NotMapped]
    public int crmActivityStatus { get; set; }
    [NotMapped]
    public int crmActivityPriority { get; set; }
    /// <summary>
    /// This due date is a System DateTime, unlike the NodaTime CreationDate, so comparing the two
    /// needs a conversion.
    /// </summary>
    [NotMapped]
    public DateTime? crmActivityDueDate { get; set; }
    [NotMapped]
    public string crmActivityTaskOwmner { get; set; }
    [NotMapped]
    public string crmActivityRelatedName { get; set; }
    [NotMapped]
    public string viewNote { get; set; }
}
