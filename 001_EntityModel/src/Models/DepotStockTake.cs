/*
 * Heads a stock take at a depot, recording who ran it, its type, status and scope, and its start
 * and end times.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace EntityModel.Models;

public partial class DepotStockTake
{
    public int Id { get; set; }

    public string? DepotCode { get; set; }

    public NodaTime.LocalDateTime? StartTime { get; set; }

    public NodaTime.LocalDateTime? EndTime { get; set; }

    public string? UserId { get; set; }

    public string? Type { get; set; }

    public string? Status { get; set; }

    public int? Scope { get; set; }

    /// <summary>
    /// StartTimeStr and EndTimeStr are unstored text forms. EndTime is nullable, so a take may have
    /// no end time yet.
    /// </summary>
    [NotMapped]
    public string? StartTimeStr { get; set; }

    [NotMapped]
    public string? EndTimeStr { get; set; }
}
