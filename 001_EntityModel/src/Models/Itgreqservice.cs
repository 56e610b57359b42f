/*
 * Entity row for a request against ConDocNo with two stamps, add and complete. Each stamp holds a
 * user, a LocalDateTime and a comment, and the completion fields stay null until they are filled.
 */
using NodaTime;

namespace EntityModel.Models;

public partial class Itgreqservice
{
    public int Id { get; set; }

    public int? ConDocNo { get; set; }

    public int? OrderIndex { get; set; }

    public int? UdrId { get; set; }

    public string? AddUser { get; set; }

    public LocalDateTime? AddTime { get; set; }

    public string? AddUserComment { get; set; }

    public string? CompleteUser { get; set; }

    public LocalDateTime? CompleteTime { get; set; }

    public string? CompleteUserComment { get; set; }
}
