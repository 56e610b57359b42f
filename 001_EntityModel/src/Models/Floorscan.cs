/*
 * Heads a floor scan at a depot and warehouse, with a description, the user, a local time, a
 * separate Timezone text and an unstored text form of the time.
 */
namespace EntityModel.Models;

public partial class Floorscan
{
    public int Id { get; set; }

    public string? Depot { get; set; }

    public string? Warehouse { get; set; }

    public string? Description { get; set; }

    public string? Userid { get; set; }

    public NodaTime.LocalDateTime? Datetime { get; set; }

    public string? Timezone { get; set; }

    [System.ComponentModel.DataAnnotations.Schema.NotMapped]
    public string? DatetimeStr { get; set; }
}
