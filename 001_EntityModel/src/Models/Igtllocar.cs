/*
 * Maps a required LocCode to a suburb, postcode, state, country and depot, keyed by Id.
 */
namespace EntityModel.Models;

public partial class Igtllocar
{
    public int Id { get; set; }

    public string? Suburb { get; set; }

    public string? Postcode { get; set; }

    public string? State { get; set; }

    public string? Country { get; set; }

    public string LocCode { get; set; } = null!;

    public string? Depot { get; set; }
}
