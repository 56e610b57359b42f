/*
 * Records one timeline entry: a master record and an optional sub-record, each given by number and
 * name, with an action type and its name, a creation time, a creator number, a description and
 * unstored display text.
 */
using NodaTime;
using System.ComponentModel.DataAnnotations.Schema;

namespace EntityModel.Models;

public partial class Crmtimelinelog
{
    public int Recno { get; set; }

    public long Masterrecno { get; set; }

    public string Mastername { get; set; } = null!;

    public long Submasterrecno { get; set; }

    public string? Submastername { get; set; }

    public int Recordtype { get; set; }

    public int Actiontype { get; set; }

    public string? Actiontypename { get; set; }

    public LocalDateTime Creationdate { get; set; }

    public long Creationrecno { get; set; }

    public string? Description { get; set; }

    /// <summary>
    /// createdName and durationMin are [NotMapped] strings held only in memory; durationMin is
    /// text, not a number.
    /// </summary>
    [NotMapped]
    public string? createdName { get; set; }

    [NotMapped]
    public string? durationMin { get; set; }
}
