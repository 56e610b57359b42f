/*
 * One scanned item of a floor scan, linked by ParentId, with its barcode, quantity and ConDocNo.
 */
namespace EntityModel.Models;

public partial class Floorscanitem
{
    public int Id { get; set; }

    public int? ParentId { get; set; }

    public string? Barcode { get; set; }

    public int? Quantity { get; set; }

    public int? ConDocNo { get; set; }
}
