/*
 * One line of a document, keyed by DocNo and LineNo, that links a con note to from and to
 * locations, with pay, revenue split and override values.
 */
namespace EntityModel.Models
{
    public class Oxcmfstd
    {
        public int DocNo { get; set; }
        /// <summary>
        /// LineNo is a short, so it ranges from -32768 to 32767.
        /// </summary>
        public short LineNo { get; set; }
        public int? ConNoteNo { get; set; }
        public decimal? SubPay { get; set; }
        public string ConRefNo { get; set; }
        public string FromLoc { get; set; }
        public string ToLoc { get; set; }
        public string Redel { get; set; }
        public string Ml1 { get; set; }
        public string Ml2 { get; set; }
        public int? RouteLegNo { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// No range is enforced on the percentage here.
        /// </summary>
        public decimal? RevenueSplitPct { get; set; }
        public string ManualSplit { get; set; }
        public decimal? ItemQtyOverride { get; set; }
    }
}
