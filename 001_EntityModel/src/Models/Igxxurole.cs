/*
 * Names a role for an owner, keyed by RoleId.
 */
namespace EntityModel.Models;

public partial class Igxxurole
{
    public int RoleId { get; set; }

    public string OwnerId { get; set; } = null!;

    public string RoleName { get; set; } = null!;
}
