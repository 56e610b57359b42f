/*
 * Entity class with a required code and description, an optional manager user id, and an unmapped
 * userName.
 */
namespace EntityModel.Models;

public partial class Itgbusinesstype
{
    public string BusTypeCode { get; set; } = null!;

    public string Description { get; set; } = null!;

    public string? ManagerUserId { get; set; }
    [System.ComponentModel.DataAnnotations.Schema.NotMapped]
    public string userName { get; set; }
}
