namespace EntityModel.Models;

/// <summary>
/// Links a user to the verticals that the user manages.
/// </summary>
public partial class VerticalManager
{
    public int Id { get; set; }

    public string UserId { get; set; } = null!;

    public virtual Igxxusere User { get; set; } = null!;
}
