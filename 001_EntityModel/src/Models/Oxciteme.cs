/*
 * Describes one item line of a document: customer and item codes, nullable decimal quantity,
 * weight, volume and size values, pallet and scan identifiers, non-delivery data, temperature
 * bounds and Dg fields.
 */
using NodaTime;

namespace EntityModel.Models
{
    public class Oxciteme
    {
        /// <summary>
        /// LineId is the only non-nullable value; every other field may be left unset.
        /// </summary>
        public int LineId { get; set; }
        public string CustCode { get; set; }
        public string ItemCode { get; set; }
        public int? DocNo { get; set; }
        public string DocType { get; set; }
        public string RefNo { get; set; }
        /// <summary>
        /// ItemQty is a decimal, so it can hold fractions, unlike the int counts TrackQty, PackQty
        /// and CodQty.
        /// </summary>
        public decimal? ItemQty { get; set; }
        public decimal? ItemWt { get; set; }
        public decimal? ItemVol { get; set; }
        public string Description { get; set; }
        public string ScanCode { get; set; }
        public string PalletCode { get; set; }
        public string NonDeliv { get; set; }
        public decimal? QtyNonDeliv { get; set; }
        /// <summary>
        /// Nothing in this class keeps ItemVol consistent with Length, Width and Height.
        /// </summary>
        public decimal? Length { get; set; }
        public decimal? Width { get; set; }
        public decimal? Height { get; set; }
        public string FrClass { get; set; }
        public string ItemRef { get; set; }
        public decimal? Pallets { get; set; }
        public int? TrackQty { get; set; }
        public int? PackQty { get; set; }
        /// <summary>
        /// TotalWeight is stored separately and is not computed from ItemWt or ItemQty.
        /// </summary>
        public decimal? TotalWeight { get; set; }
        public int? CodQty { get; set; }
        public string AirWaybill { get; set; }
        public string Modality { get; set; }
        public LocalDate? ExpiryDate { get; set; }
        public string PalletId { get; set; }
        public string Category { get; set; }
        public string Batch { get; set; }
        /// <summary>
        /// No check ensures that the minimum is at or below the maximum.
        /// </summary>
        public double? MinimumTemperature { get; set; }
        public double? MaximumTemperature { get; set; }
        public string DgUn { get; set; }
        public string DgClass { get; set; }
        public int? LabelsPerItem { get; set; }
        public string DgTechName { get; set; }
        public string DgPackGroup { get; set; }
        public string DgSubClass { get; set; }
    }
}
