using NodaTime;

namespace EntityModel.Models
{
    /// <summary>
    /// One row of pallet exchange counts for a consignment, with the same out, exchanged, dehired,
    /// returned, date and reference fields repeated for three pallet pools, and out, exchanged,
    /// dehired, returned and date for a fourth, Prirolor.
    /// </summary>
    public class Oxccpale
    {
        public int ConDocNo { get; set; }
        public string ConDocType { get; set; }
        /// <summary>
        /// Nullable counts, so a null means no figure was recorded, which is not the same as zero
        /// pallets.
        /// </summary>
        public int? ChepOut { get; set; }
        public int? ChepExch { get; set; }
        public int? ChepDehired { get; set; }
        public int? ChepRet { get; set; }
        public LocalDate? ChepDate { get; set; }
        public string ChepRefno { get; set; }
        public int? LoscamOut { get; set; }
        public int? LoscamExch { get; set; }
        public int? LoscamDehired { get; set; }
        public int? LoscamRet { get; set; }
        public LocalDate? LoscamDate { get; set; }
        public string LoscamRefno { get; set; }
        /// <summary>
        /// The Other group also carries OtherType, the only pool whose kind is stored on the row.
        /// </summary>
        public int? OtherOut { get; set; }
        public int? OtherExch { get; set; }
        public int? OtherDehired { get; set; }
        public int? OtherRet { get; set; }
        public LocalDate? OtherDate { get; set; }
        public string OtherRefno { get; set; }
        public string PcdNo { get; set; }
        public string TransferNo { get; set; }
        public string OtherType { get; set; }
        public int? PrirolorOut { get; set; }
        public int? PrirolorExch { get; set; }
        public int? PrirolorDehired { get; set; }
        public int? PrirolorRet { get; set; }
        public LocalDate? PrirolorDate { get; set; }
    }
}
