/*
 * Entity row holding a required ClassCode and an optional description.
 */
namespace EntityModel.Models;

public partial class Itgcustclass
{
    public string ClassCode { get; set; } = null!;

    public string? Description { get; set; }
}
