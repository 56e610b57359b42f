/*
 * Entity row with an int Id and otherwise nullable fields covering contact details, consignment
 * references, sender and receiver, quantities, status and problem text, and rescheduled pickup and
 * delivery slots. Dates and timestamps use NodaTime local types, which carry no time zone or
 * offset.
 */
using NodaTime;

namespace EntityModel.Models;

public partial class Itgcustisu
{
    public int Id { get; set; }

    public string? AddId { get; set; }

    /// <summary>
    /// Add and update stamps each pair a user id string with a zone-less LocalDateTime.
    /// </summary>
    public LocalDateTime? AddTime { get; set; }

    public string? UpdateId { get; set; }

    public LocalDateTime? UpdateTime { get; set; }

    public string? CustCode { get; set; }

    public string? BusName { get; set; }

    public string? ContactName { get; set; }

    public string? Phone { get; set; }

    public string? MobilePhone { get; set; }

    public string? Fax { get; set; }

    public string? EmailAddress { get; set; }

    public int? ConDocNo { get; set; }

    public string? ConDocType { get; set; }

    public string? ConRefNo { get; set; }

    public LocalDate? ConDate { get; set; }

    public string? SendName { get; set; }

    public string? SendAddress { get; set; }

    public string? RecvName { get; set; }

    public string? RecvAddress { get; set; }

    /// <summary>
    /// Quantities are doubles, so fractional item and pallet counts can be stored.
    /// </summary>
    public double? ItemQty { get; set; }

    public double? PalletQty { get; set; }

    public string? Status { get; set; }

    public string? IssueType { get; set; }

    public string? Priority { get; set; }

    public string? Problem { get; set; }

    public string? Solution { get; set; }

    public string? DelegatedTo { get; set; }

    public LocalDate? ManifestDate { get; set; }

    public string? ManifestTime { get; set; }

    public string? SendContact { get; set; }

    public string? SendPh { get; set; }

    public string? RecvContact { get; set; }

    public string? RecvPh { get; set; }

    public string? ChargeLoc { get; set; }

    public string? ActivityLog { get; set; }

    public string? ManifestNo { get; set; }

    public int? ManifestDoc { get; set; }

    public double? Weight { get; set; }

    public string? EmailTo { get; set; }

    public int? WhOrdDocNo { get; set; }

    /// <summary>
    /// Each new pickup or delivery slot is split into a LocalDate plus From and To times held as
    /// free strings, so callers must order or validate those times themselves.
    /// </summary>
    public LocalDate? NewPickupDate { get; set; }

    public string? NewPickupTimeFrom { get; set; }

    public string? NewPickupTimeTo { get; set; }

    public LocalDate? NewDeliveryDate { get; set; }

    public string? NewDeliveryTimeFrom { get; set; }

    public string? NewDeliveryTimeTo { get; set; }

    public string? BookIn { get; set; }

    public string? DepotCode { get; set; }

    public string? IssueSubtype { get; set; }
}
