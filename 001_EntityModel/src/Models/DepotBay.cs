/*
 * Describes a bay in a depot by code, barcode and name, keyed by Id.
 */
namespace EntityModel.Models;

public partial class DepotBay
{
    public int Id { get; set; }

    public string? DepotCode { get; set; }

    public string? Code { get; set; }

    public string? Barcode { get; set; }

    public string? Name { get; set; }
}
