/*
 * Tracks an equipment code at a depot, with a barcode and nullable assigned and current quantities
 * that nothing here ties together.
 */
namespace EntityModel.Models;

public partial class DepotEquipment
{
    public int Id { get; set; }

    public string? Barcode { get; set; }

    public string? DepotCode { get; set; }

    public int? EquipmentCode { get; set; }

    public int? AssignedQuantity { get; set; }

    public int? CurrentQuantity { get; set; }
}
