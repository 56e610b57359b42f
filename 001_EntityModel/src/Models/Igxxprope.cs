/*
 * Stores one property value under an owner, module and resource id, keyed by PropId, with all four
 * strings required.
 */
namespace EntityModel.Models;

public partial class Igxxprope
{
    public int PropId { get; set; }

    public string OwnerId { get; set; } = null!;

    public string ModuleId { get; set; } = null!;

    public string ResourceId { get; set; } = null!;

    public string PropValue { get; set; } = null!;
}
