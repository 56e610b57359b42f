/*
 * Holds a note on a CRM activity: the stored title, text, author, creation time, action flag and
 * owning activity number, plus [NotMapped] display fields for the author's name, avatar initials
 * and the activity's subject, status, priority, due date and related names.
 */
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using NodaTime;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace EntityModel.Models;

public partial class CrmActivityNote
{
    public int RecNo { get; set; }

    public string? Title { get; set; }

    public string? Note { get; set; }

    public string? CreatedByUserId { get; set; }

    public LocalDateTime? CreationDate { get; set; }

    public bool? IsActionRequired { get; set; }

    /// <summary>
    /// ActivityRecNo is a non-nullable long, so a note built without setting it points at activity
    /// 0.
    /// </summary>
    public long ActivityRecNo { get; set; }

    /// <summary>
    /// EF Core does not store [NotMapped] members, so these hold only what is set in memory and
    /// come back null or 0 after a reload.
    /// </summary>
    [NotMapped]
    public string? avatarInitialCreated { get; set; }

    [NotMapped]
    public string? avatarInitialModified { get; set; }

    [NotMapped]
    public string? viewNote { get; set; }

    [NotMapped]
    public string? createdName { get; set; }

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
