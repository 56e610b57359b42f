/*
 * Links a barcode to an equipment code, keyed by Id.
 */
namespace EntityModel.Models;

public partial class EquipmentBarcode
{
    public string? Barcode { get; set; }

    public int? EquipmentCode { get; set; }

    public int Id { get; set; }
}
