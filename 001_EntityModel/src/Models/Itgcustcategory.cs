/*
 * Entity row keyed by a required CategoryCode, with optional description and vertical manager
 * text.
 */
namespace EntityModel.Models;

public partial class Itgcustcategory
{
    public string CategoryCode { get; set; } = null!;

    public string? Description { get; set; }

    public string? VerticalManager { get; set; }
}
