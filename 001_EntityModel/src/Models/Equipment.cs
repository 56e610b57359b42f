/*
 * Defines an equipment type by its integer Code, with a name, quantity, weight and class barcode
 * details.
 */
namespace EntityModel.Models;

public partial class Equipment
{
    public string? Name { get; set; }

    public int? Quantity { get; set; }

    public decimal? Weight { get; set; }

    public string? ClassBarcode { get; set; }

    public string? BarcodeLevel { get; set; }

    public int Code { get; set; }
}
