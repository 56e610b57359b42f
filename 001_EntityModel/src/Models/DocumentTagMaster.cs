/*
 * Defines a document tag for an entity type, with IsActive and Isactive1 as two separate nullable
 * active flags.
 */
namespace EntityModel.Models;

public partial class DocumentTagMaster
{
    public int? EntityType { get; set; }

    public string? Tag { get; set; }

    public int Id { get; set; }

    public bool? IsActive { get; set; }

    public bool? Isactive1 { get; set; }
}
