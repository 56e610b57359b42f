/*
 * Entity row for a coded subtype, where ParentIssueType is a string and Disabled is text, not a
 * bool.
 */
namespace EntityModel.Models;

public partial class Itgcustissuesubtype
{
    public string Code { get; set; } = null!;

    public string? Description { get; set; }

    public string? Disabled { get; set; }

    public string? ParentIssueType { get; set; }
}
