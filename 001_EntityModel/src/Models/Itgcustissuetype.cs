/*
 * Coded entity row with an optional description, where Disabled is a nullable string.
 */
namespace EntityModel.Models;

public partial class Itgcustissuetype
{
    public string Code { get; set; } = null!;

    public string? Description { get; set; }

    public string? Disabled { get; set; }
}
