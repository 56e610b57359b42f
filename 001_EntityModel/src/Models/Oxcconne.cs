/*
 * Holds one consignment row: its status, customer and manifest, carrier and job details, pallet
 * count, sender and receiver names, addresses and contacts, and the stamp of who last updated it
 * and when. Most numeric fields are nullable, so a missing value stays null and is not read as
 * zero.
 */
using NodaTime;

namespace EntityModel.Models
{
    /// <summary>
    /// A consignment (connote), keyed by DocNo; RefNo is the consignment reference that scans and
    /// manifests carry.
    /// </summary>
    public partial class Oxcconne
    {
        public int DocNo { get; set; }
        public string RefNo { get; set; }
        public string DocStatus { get; set; }
        public string CustCode { get; set; }
        public int? StageNum { get; set; }
        public string ManNo { get; set; }
        /// <summary>
        /// Carrierid is a nullable int, so a consignment may carry no carrier at all.
        /// </summary>
        public int? Carrierid { get; set; }
        public string JobType { get; set; }
        public string Service { get; set; }
        public string DocDesc { get; set; }
        public int? TotalPallets { get; set; }
        public int? ContainerId { get; set; }
        public string Futile { get; set; }
        public string DestinCode { get; set; }
        public string Contact { get; set; }
        public string ContactPh { get; set; }
        public string SendName { get; set; }
        public string SAddress1 { get; set; }
        public string SendPostCode { get; set; }
        public string SendState { get; set; }
        public string RecvContact { get; set; }
        public string RecvContactPh { get; set; }
        public string RecName { get; set; }
        public string RAddress1 { get; set; }
        public string RecPostCode { get; set; }
        public string RecState { get; set; }
        public string VendCode { get; set; }
        public string VehType { get; set; }
        public string UpdateId { get; set; }
        /// <summary>
        /// UpdateDate holds only the calendar date as a NodaTime LocalDate, so the full moment of
        /// an update needs both this field and UpdateTime.
        /// </summary>
        public LocalDate? UpdateDate { get; set; }
        /// <summary>
        /// The time of the last update as "HH:mm" text, apart from UpdateDate.
        /// </summary>
        public string UpdateTime { get; set; }
    }
}
