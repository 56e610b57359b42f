/*
 * Entity row for one tracking event on a job item, with position, image bytes, signer and address
 * fields. The event date is a LocalDate, and the time is kept as a separate string.
 */
using NodaTime;
using System.ComponentModel.DataAnnotations.Schema;

namespace EntityModel.Models;

public partial class Jobtracking
{
    public int Id { get; set; }

    public int? Jobid { get; set; }

    public int? Itemid { get; set; }

    public string? Eventtype { get; set; }

    public LocalDate? Eventdate { get; set; }

    public string? Eventtime { get; set; }

    public string? User { get; set; }

    public decimal? Value1 { get; set; }

    public decimal? Value2 { get; set; }

    public string? Content { get; set; }

    public string? Comment { get; set; }

    public string? Jobref { get; set; }

    public decimal? Latitude { get; set; }

    public decimal? Longtitude { get; set; }

    public byte[]? Image { get; set; }

    public LocalDateTime? Starttime { get; set; }

    public LocalDateTime? Servertime { get; set; }

    public string? Signer { get; set; }

    public string? Timezone { get; set; }

    public string? Street { get; set; }

    public string? Suburb { get; set; }

    public string? State { get; set; }

    public string? Postcode { get; set; }

    public string? Country { get; set; }

    /// <summary>
    /// The three Str properties are unmapped display text. None is derived from Eventdate,
    /// Starttime or Servertime in this class, so each stays null until a caller sets it.
    /// </summary>
    [NotMapped]
    public string? EventdateStr { get; set; }
    [NotMapped]
    public string? StarttimeStr { get; set; }
    [NotMapped]
    public string? ServertimeStr { get; set; }
}
