/*
 * Entity row for a task with non-nullable DocNo and JobDocNo and nullable status, sequencing,
 * location and timing fields. All times are NodaTime LocalDateTime values with no zone.
 */
using NodaTime;

namespace EntityModel.Models;

public partial class Itmtaskc
{
    public int DocNo { get; set; }

    public string? RefNo { get; set; }

    public int? StageNum { get; set; }

    public string? DocStatus { get; set; }

    public string? TaskType { get; set; }

    public int? Seq { get; set; }

    public string? Complete { get; set; }

    public int JobDocNo { get; set; }

    /// <summary>
    /// Allocated, accepted and completed times are separate nullable stamps, and each can be null
    /// on its own.
    /// </summary>
    public LocalDateTime? TimeAllocated { get; set; }

    public LocalDateTime? TimeAccepted { get; set; }

    public LocalDateTime? TimeCompleted { get; set; }

    public int? AllocDocNo { get; set; }

    /// <summary>
    /// TimeConstraint and TimeConstraintTo bound a window, and either end can be null.
    /// </summary>
    public LocalDateTime? TimeConstraint { get; set; }

    public LocalDateTime? TimeConstraintTo { get; set; }

    /// <summary>
    /// Coordinates are doubles here, unlike the decimal Latitude and Longtitude on the tracking
    /// rows.
    /// </summary>
    public double? Longitude { get; set; }

    public double? Latitude { get; set; }

    public string? Contact { get; set; }

    public string? ContactPh { get; set; }

    public string? Address { get; set; }

    public string? LocCode { get; set; }

    public string? LocType { get; set; }

    public string? PostCode { get; set; }

    public string? State { get; set; }

    public string? LastAction { get; set; }

    /// <summary>
    /// ContainerId is a string on this row but an int on JobTrackingOxcconne.
    /// </summary>
    public string? ContainerId { get; set; }

    public int? CarrierId { get; set; }

    public int? ManifestId { get; set; }

    public LocalDateTime? EstimatedTaskStart { get; set; }

    public LocalDateTime? EstimatedTaskFinish { get; set; }

    /// <summary>
    /// Estimates for reaching this task are whole metres and whole seconds, so callers must round
    /// any fractional distance or time before storing it.
    /// </summary>
    public int? EstimatedMetresFromPrevTask { get; set; }

    public int? EstimatedSecondsFromPrevTask { get; set; }
}
