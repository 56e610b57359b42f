/*
 * Stores a titled note on a deal, also tied to an activity number, with its creator, modifier and
 * their times. It adds [NotMapped] members for attached files, display names, avatar initials and
 * the related activity's details.
 */
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using NodaTime;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace EntityModel.Models;

public partial class Dealnote
{
    public int Recno { get; set; }

    public long Dealrecno { get; set; }

    public long Activityrecno { get; set; }

    public string? Title { get; set; }

    public string? Note { get; set; }

    public long? Createdbyrecno { get; set; }

    /// <summary>
    /// Creationdate is required while Lastupdateddate is nullable, so a note that was never edited
    /// can leave the latter null.
    /// </summary>
    public LocalDateTime Creationdate { get; set; }

    public long? Modifiedbyrecno { get; set; }

    public LocalDateTime? Lastupdateddate { get; set; }

    /// <summary>
    /// dealNotesAttachmentList is not stored and stays null until something sets it, so readers
    /// must check it for null.
    /// </summary>
    [NotMapped]
    public List<Dealnotesattachment>? dealNotesAttachmentList { get; set; }

    [NotMapped]
    public string? createdName { get; set; }

    [NotMapped]
    public string? modifiedByName { get; set; }

    [NotMapped]
    public string? avatarInitialCreated { get; set; }

    [NotMapped]
    public string? avatarInitialModified { get; set; }

    [NotMapped]
    public string? crmActivitySubject { get; set; }

    [NotMapped]
    public int crmActivityStatus { get; set; }

    [NotMapped]
    public int crmActivityPriority { get; set; }

    [NotMapped]
    public DateTime? crmActivityDueDate { get; set; }

    [NotMapped]
    public string? crmActivityTaskOwmner { get; set; }

    [NotMapped]
    public string? crmActivityRelatedName { get; set; }
}
