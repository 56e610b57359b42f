/*
 * Entity row for an event on a task and carrier. It keeps both the reported EventTime and a
 * ServerTime, each a zone-less LocalDateTime, and EventType is an int code.
 */
using NodaTime;

namespace EntityModel.Models;

public partial class Itmtaskt
{
    public int Id { get; set; }

    public int? TaskId { get; set; }

    public int? CarrierId { get; set; }

    public int? EventType { get; set; }

    public LocalDateTime? EventTime { get; set; }

    public string? UserId { get; set; }

    public LocalDateTime? ServerTime { get; set; }

    public string? ActionCode { get; set; }

    public string? Remark { get; set; }
}
