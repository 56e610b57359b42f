/*
 * Records a deal's stage with its amount, probability, expected revenue and closing date.
 * Previous-prefixed copies of the stage, probability and expected revenue sit beside them, so one
 * row holds both sides of a change. A reason, a duration and audit fields complete the row.
 */
using NodaTime;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace EntityModel.Models;

public partial class Dealstage
{
    public int Recno { get; set; }

    public long Dealrecno { get; set; }

    public int Stage { get; set; }

    public double Amount { get; set; }

    public int Probabilitypercentage { get; set; }

    public double Expectedrevenue { get; set; }

    public int Previousstage { get; set; }

    public int Previousprobabilitypercentage { get; set; }

    public double Previousexpectedrevenue { get; set; }

    public LocalDateTime Closingdate { get; set; }

    public int Stageduration { get; set; }

    public long? Createdbyrecno { get; set; }

    public LocalDateTime Creationdate { get; set; }

    public LocalDateTime Lastupdateddate { get; set; }

    public long? Modifiedbyrecno { get; set; }

    public string? Reason { get; set; }

    [NotMapped]
    public DateTime formattedClosingdate { get; set; }
}
