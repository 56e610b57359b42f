/*
 * Entity row that joins a tracking event with a job document. The first group repeats the
 * Jobtracking fields, and then DocType, DocNo and DocStatus begin a long run of job columns
 * covering parties, addresses, dates, rating, invoicing, levies, delivery estimates and free-form
 * user fields. Only Id, DocType, DocNo and DocStatus are non-nullable, and every other field may
 * come back null. Flag-named columns such as OkToPost, Complete and Futile are nullable strings
 * rather than bools, so callers compare text.
 */
using System;
using NodaTime;

namespace EntityModel.Models;

public partial class JobTrackingOxcconne
{
    public int Id { get; set; }

    public int? Jobid { get; set; }

    public string? Jobref { get; set; }

    public int? Itemid { get; set; }

    public string? Eventtype { get; set; }

    /// <summary>
    /// Eventdate is a LocalDateTime here, while Jobtracking uses a LocalDate. Eventtime is separate
    /// free text, so combining the two is up to the caller.
    /// </summary>
    public LocalDateTime? Eventdate { get; set; }

    public string? Eventtime { get; set; }

    public decimal? Value1 { get; set; }

    public decimal? Value2 { get; set; }

    public string? Content { get; set; }

    /// <summary>
    /// Latitude and the field spelled Longtitude are decimals, matching Jobtracking rather than the
    /// double coordinates on task rows.
    /// </summary>
    public decimal? Latitude { get; set; }

    public decimal? Longtitude { get; set; }

    /// <summary>
    /// Image is a mapped byte array, so loading a row brings the whole array with it.
    /// </summary>
    public byte[]? Image { get; set; }

    public LocalDateTime? Starttime { get; set; }

    public LocalDateTime? Servertime { get; set; }

    public string? Signer { get; set; }

    public string? User { get; set; }

    public string? Comment { get; set; }

    public string? Timezone { get; set; }

    public string? Street { get; set; }

    public string? Suburb { get; set; }

    public string? State { get; set; }

    public string? Postcode { get; set; }

    public string? Country { get; set; }

    /// <summary>
    /// From here the fields describe the job document. DocType and DocStatus are initialised with
    /// null!, which only silences the compiler, so code creating a row has to assign them.
    /// </summary>
    public string DocType { get; set; } = null!;

    public int DocNo { get; set; }

    public string DocStatus { get; set; } = null!;

    public string? RefNo { get; set; }

    public LocalDate? DocDate { get; set; }

    public string? CustCode { get; set; }

    public int? QteDocNo { get; set; }

    public string? RcrRef { get; set; }

    public string? RecurCat { get; set; }

    /// <summary>
    /// UpdateDate is a LocalDate but the matching UpdateTime further down is a string, so a full
    /// update timestamp has to be assembled from both.
    /// </summary>
    public string? UpdateId { get; set; }

    public LocalDate? UpdateDate { get; set; }

    public string? OriginType { get; set; }

    public string? OriginCode { get; set; }

    public string? DestinType { get; set; }

    public string? DestinCode { get; set; }

    /// <summary>
    /// QteStart and QteEnd bound a date range, and either end can be null.
    /// </summary>
    public LocalDate? QteStart { get; set; }

    public LocalDate? QteEnd { get; set; }

    public string? PodNo { get; set; }

    /// <summary>
    /// Totals mix numeric types: weight, items and volume are doubles, pallets are an int, ConCube
    /// is a float and DocAmount is a decimal.
    /// </summary>
    public double? TotalWeight { get; set; }

    public double? TotalItems { get; set; }

    public int? TotalPallets { get; set; }

    public decimal? DocAmount { get; set; }

    public string? DocDesc { get; set; }

    public string? OkToPost { get; set; }

    public string? OkToPurge { get; set; }

    public string? SendName { get; set; }

    public string? RecName { get; set; }

    public string? SendRefNo { get; set; }

    public string? OriginZone { get; set; }

    public string? DestinZone { get; set; }

    public string? Complete { get; set; }

    public float? ConCube { get; set; }

    public string? ManNo { get; set; }

    public string? Redirected { get; set; }

    public string? Rpl { get; set; }

    public string? Ud1 { get; set; }

    public int? Ud2 { get; set; }

    /// <summary>
    /// Sender and receiver addresses are each split into three free-text lines, and no structure is
    /// enforced on them.
    /// </summary>
    public string? SAddress1 { get; set; }

    public string? SAddress2 { get; set; }

    public string? SAddress3 { get; set; }

    public string? RAddress1 { get; set; }

    public string? RAddress2 { get; set; }

    public string? RAddress3 { get; set; }

    /// <summary>
    /// Pickup and delivery pair a LocalDate with string times (PuTime/PuTimeTo and
    /// DelTime/DelTimeTo), so time windows are not parsed or validated here.
    /// </summary>
    public LocalDate? PuDate { get; set; }

    public string? TaxCode { get; set; }

    public string? InvNo { get; set; }

    public LocalDate? InvDate { get; set; }

    public string? InvPrinted { get; set; }

    public string? RelNo { get; set; }

    public double? TotalVol { get; set; }

    public string? JobType { get; set; }

    public string? ShipToCode { get; set; }

    public string? Run { get; set; }

    public string? PuTime { get; set; }

    public LocalDate? DelDate { get; set; }

    public string? DelTime { get; set; }

    public string? Service { get; set; }

    public string? Priority { get; set; }

    public string? VehType { get; set; }

    public double? Distance { get; set; }

    public string? SubCode { get; set; }

    public string? SubConNote { get; set; }

    public string? SendCode { get; set; }

    public double? Deadweight { get; set; }

    public int? StageNum { get; set; }

    /// <summary>
    /// Money values such as SubPayment, GstAmount, FuelLevyAmount and LiabilityAmount are decimals,
    /// which avoids binary rounding when they are summed.
    /// </summary>
    public decimal? SubPayment { get; set; }

    public string? Hazchem { get; set; }

    public string? SubPaid { get; set; }

    public string? ApInv { get; set; }

    public LocalDate? ApInvDate { get; set; }

    public string? RouteCode { get; set; }

    public string? LastRec { get; set; }

    public string? NextRec { get; set; }

    public string? LastRecZone { get; set; }

    public string? NextRecZone { get; set; }

    public string? SpecialIns { get; set; }

    public string? Hour { get; set; }

    public string? CalcReturn { get; set; }

    public string? Depot { get; set; }

    public string? FreightClass { get; set; }

    public string? UpdateTime { get; set; }

    public string? FleetNo { get; set; }

    public string? VendCode { get; set; }

    public string? Contact { get; set; }

    public string? ContactPh { get; set; }

    public string? StmtNotes { get; set; }

    public string? Master { get; set; }

    public string? CageNo { get; set; }

    public string? DepotCode { get; set; }

    public string? IntNotes { get; set; }

    public string? PrintConnote { get; set; }

    public string? ShipInvCode { get; set; }

    public string? PrintCharge { get; set; }

    public int? SubRateDoc { get; set; }

    public string? SubRateType { get; set; }

    public int? PackQty { get; set; }

    public string? OriginDepot { get; set; }

    public string? DestinDepot { get; set; }

    public string? OriginPupArea { get; set; }

    public string? DestinPupArea { get; set; }

    public string? RecvContactPh { get; set; }

    public string? RecvContact { get; set; }

    public int? InvDocNo { get; set; }

    public string? SendPostCode { get; set; }

    public string? SendState { get; set; }

    public string? SendAcctNo { get; set; }

    public string? RecPostCode { get; set; }

    public string? RecState { get; set; }

    public string? RecAcctNo { get; set; }

    public int? Carrierid { get; set; }

    public string? FuelLevyApplied { get; set; }

    public int? ArInvDocNo { get; set; }

    public int? CnInvDocNo { get; set; }

    public string? CmDmType { get; set; }

    /// <summary>
    /// AddId, AddTime as a string and AddDate as a LocalDate together make up the creation stamp.
    /// </summary>
    public string? AddId { get; set; }

    public string? AddTime { get; set; }

    public LocalDate? AddDate { get; set; }

    /// <summary>
    /// Udf1 to Udf5 are free-text slots, and this class gives them no meaning.
    /// </summary>
    public string? Udf1 { get; set; }

    public string? Udf2 { get; set; }

    public string? Udf3 { get; set; }

    public string? Udf4 { get; set; }

    public string? Udf5 { get; set; }

    public string? ApplyRiskLevy { get; set; }

    public string? SendCountry { get; set; }

    public string? RecvCountry { get; set; }

    public string? SendEmail { get; set; }

    public string? RecvEmail { get; set; }

    public string? PuTimeTo { get; set; }

    public string? DelTimeTo { get; set; }

    public int? RouteDocNo { get; set; }

    public string? ManuallyRated { get; set; }

    public string? ManuallyAdded { get; set; }

    public string? OriginAuth { get; set; }

    public string? DestinAuth { get; set; }

    public string? OriginRated { get; set; }

    public string? DestinRated { get; set; }

    public string? LiabilityCover { get; set; }

    public decimal? LiabilityAmount { get; set; }

    public int? PupRunId { get; set; }

    public decimal? GstAmount { get; set; }

    public decimal? FuelLevyAmount { get; set; }

    public string? PickupRequired { get; set; }

    public string? DeliveryRequired { get; set; }

    /// <summary>
    /// ContainerId is an int here, while the task row keeps ContainerId as a string.
    /// </summary>
    public int? ContainerId { get; set; }

    public string? ReturnToDepot { get; set; }

    public string? DespatchNotes { get; set; }

    /// <summary>
    /// Uuid is a nullable string and Version a nullable int, and nothing in this class generates or
    /// increments them.
    /// </summary>
    public string? Uuid { get; set; }

    public int? Version { get; set; }

    public string? Futile { get; set; }

    public string? ReadyForDespatch { get; set; }

    /// <summary>
    /// DeliveryEstDays is a decimal, so fractional day counts fit. The rule id, the resulting date
    /// and the count of holidays in between are stored next to it.
    /// </summary>
    public decimal? DeliveryEstDays { get; set; }

    public int? DeliveryEstRuleId { get; set; }

    public LocalDate? DeliveryEstDate { get; set; }

    public int? DeliveryEstHolidaysInbetween { get; set; }
}
