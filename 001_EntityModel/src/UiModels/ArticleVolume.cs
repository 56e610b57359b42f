/*
 * Flat record of one item event with item line details: job and document references, event time
 * and location, item quantities, weight, volume and dimensions, pallet and dangerous-goods fields,
 * and temperature limits. Every field except Id and LineId is nullable or a reference type, so a
 * missing value stays null; those two are plain ints that default to 0.
 */
using NodaTime;

namespace EntityModel.UiModels
{
    public class ArticleVolume
    {
        public int Id { get; set; }
        public int? Jobid { get; set; }
        public string Jobref { get; set; }
        public int? Itemid { get; set; }
        public string Eventtype { get; set; }
        /// <summary>
        /// LocalDateTime has no offset; the zone, if any, is kept separately in the Timezone
        /// string, and Eventtime is a separate string next to the date.
        /// </summary>
        public LocalDateTime? Eventdate { get; set; }
        public string Eventtime { get; set; }
        public decimal? Value1 { get; set; }
        public decimal? Value2 { get; set; }
        public string Content { get; set; }
        public decimal? Latitude { get; set; }
        public decimal? Longtitude { get; set; }
        /// <summary>
        /// Raw bytes with no format recorded here; assigning an array stores the reference, not a
        /// copy.
        /// </summary>
        public byte[] Image { get; set; }
        public LocalDateTime? Starttime { get; set; }
        public LocalDateTime? Servertime { get; set; }
        public string Signer { get; set; }
        public string User { get; set; }
        public string Comment { get; set; }
        public string Timezone { get; set; }
        public string Street { get; set; }
        public string Suburb { get; set; }
        public string State { get; set; }
        public string Postcode { get; set; }
        public string Country { get; set; }
        public int LineId { get; set; }
        public string CustCode { get; set; }
        public string ItemCode { get; set; }
        public int? DocNo { get; set; }
        public string DocType { get; set; }
        public string RefNo { get; set; }
        public decimal? ItemQty { get; set; }
        public decimal? ItemWt { get; set; }
        public decimal? ItemVol { get; set; }
        public string Description { get; set; }
        public string ScanCode { get; set; }
        public string PalletCode { get; set; }
        public string NonDeliv { get; set; }
        public decimal? QtyNonDeliv { get; set; }
        public decimal? Length { get; set; }
        public decimal? Width { get; set; }
        public decimal? Height { get; set; }
        public string FrClass { get; set; }
        public string ItemRef { get; set; }
        public decimal? Pallets { get; set; }
        public int? TrackQty { get; set; }
        public int? PackQty { get; set; }
        public decimal? TotalWeight { get; set; }
        public int? CodQty { get; set; }
        public string AirWaybill { get; set; }
        public string Modality { get; set; }
        /// <summary>
        /// LocalDate holds only a calendar date, unlike the LocalDateTime fields above.
        /// </summary>
        public LocalDate? ExpiryDate { get; set; }
        public string PalletId { get; set; }
        public string Category { get; set; }
        public string Batch { get; set; }
        /// <summary>
        /// The temperature limits are double rather than decimal like the other measures, so they
        /// are approximate binary values.
        /// </summary>
        public double? MinimumTemperature { get; set; }
        public double? MaximumTemperature { get; set; }
        public int? LabelsPerItem { get; set; }
        public string DgUn { get; set; }
        public string DgClass { get; set; }
        public string DgTechName { get; set; }
        public string DgPackGroup { get; set; }
        public string DgSubClass { get; set; }
    }
}
