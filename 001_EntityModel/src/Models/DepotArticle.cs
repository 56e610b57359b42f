/*
 * Records an article received at a depot: its id, its ConDocNo and ManDocNo numbers with their
 * references, Rego, bay, receiver and receipt time.
 */
namespace EntityModel.Models;

public partial class DepotArticle
{
    public string? DepotCode { get; set; }

    public string? Rego { get; set; }

    public int? ConDocNo { get; set; }

    public string? ConRefNo { get; set; }

    public int? ManDocNo { get; set; }

    public string? ManRefNo { get; set; }

    public string? ArticleId { get; set; }

    public NodaTime.LocalDateTime? RecievedTime { get; set; }

    public string? RecievedBy { get; set; }

    public int Id { get; set; }

    public string? Bay { get; set; }

    /// <summary>
    /// RecievedTimeStr is an unstored text form of the time.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.NotMapped]
    public string? RecievedTimeStr { get; set; }
}
