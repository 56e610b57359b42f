/*
 * Holds a customer's product record, keyed by Id, with required ProductCode and CustCode. It
 * carries dimensions, weight and volume, UnNo, Class and Hazchem details, warehouse units and
 * their conversions, temperature limits, brand and categories, and many text flags.
 */
namespace EntityModel.Models;

public partial class Igtliteme
{
    public int Id { get; set; }

    public string ProductCode { get; set; } = null!;

    public string CustCode { get; set; } = null!;

    public string? Description { get; set; }

    /// <summary>
    /// Length, Width, Height, Weight, Tare and DgWeight are decimal while Volume, DgVolume, OpenBal
    /// and the temperatures are double, so arithmetic that mixes them needs an explicit cast.
    /// </summary>
    public decimal? Length { get; set; }

    public decimal? Width { get; set; }

    public decimal? Height { get; set; }

    public decimal? Weight { get; set; }

    public string? FrClass { get; set; }

    public string? Barcode { get; set; }

    public string? Unit { get; set; }

    public string? CommonName { get; set; }

    public string? UnNo { get; set; }

    public string? Class { get; set; }

    public string? Hazchem { get; set; }

    public string? RateCode { get; set; }

    /// <summary>
    /// Flags such as UseBatch, UseBinLoc, NonStock, Serialized and Inactive are strings, not bools,
    /// so tests on them must compare text.
    /// </summary>
    public string? UseBatch { get; set; }

    public string? UseBinLoc { get; set; }

    public double? OpenBal { get; set; }

    public decimal? Tare { get; set; }

    public string? PackType { get; set; }

    public string? NonStock { get; set; }

    public decimal? ItemPerPal { get; set; }

    public int? RetainedPeriod { get; set; }

    public string? FreeDays { get; set; }

    public string? DocStorage { get; set; }

    public string? Serialized { get; set; }

    public double? Volume { get; set; }

    public string? ChVol { get; set; }

    public string? Division { get; set; }

    public string? AirWaybillReq { get; set; }

    public string? ModalityReq { get; set; }

    public string? ExpiryDateReq { get; set; }

    public string? PalletIdReq { get; set; }

    public string? CategoryReq { get; set; }

    public string? PackingGroup { get; set; }

    public string? WhOperationalUnit { get; set; }

    /// <summary>
    /// BaseToWhOpConv and BaseToWhRatingConv are int?, so only whole numbers fit.
    /// </summary>
    public int? BaseToWhOpConv { get; set; }

    public string? WhRatingUnit { get; set; }

    public int? BaseToWhRatingConv { get; set; }

    public decimal? QtyPerSpace { get; set; }

    public double? MinimumTemperature { get; set; }

    public double? MaximumTemperature { get; set; }

    public string? Inactive { get; set; }

    public string? Brand { get; set; }

    public string? Category { get; set; }

    public string? SubCategory { get; set; }

    public string? Sku { get; set; }

    public double? DgVolume { get; set; }

    public decimal? DgWeight { get; set; }
}
