/*
 * Entity row for a code with a name, an email and a UserId, plus a virtual Igxxusere navigation
 * that EF Core proxies can override for lazy loading.
 */
namespace EntityModel.Models;

public partial class Itgslspr
{
    public string SmanCode { get; set; } = null!;

    public string? SmanName { get; set; }

    public string? SmanEmail { get; set; }

    public string? UserId { get; set; }

    public virtual Igxxusere? User { get; set; }
}
