/*
 * Holds per-pool pallet counts as nullable integers and one nullable date for each of the four
 * pools; the class has no logic, so any totals or checks are left to the code that reads it.
 */
using NodaTime;

namespace EntityModel.JsonModels
{
    /// <summary>
    /// Pallet movements per pool, Loscam, Chep, Prirolor and other: out, returned, exchanged and
    /// dehired counts, with a date each.
    /// </summary>
    public class PalletData
    {
        /// <summary>
        /// NodaTime LocalDate is a calendar date with no time of day or time zone, so it carries no
        /// offset.
        /// </summary>
        public LocalDate? otherDate { get; set; }
        /// <summary>
        /// Counts are int?, so an unset value stays null rather than reading as zero.
        /// </summary>
        public int? loscamExchanged { get; set; }
        public int? otherReturned { get; set; }
        public int? loscamOut { get; set; }
        public int? chepDehired { get; set; }
        public int? loscamReturned { get; set; }
        public int? chepExchanged { get; set; }
        public int? chepReturned { get; set; }
        public int? otherOut { get; set; }
        public int? otherDehired { get; set; }
        public LocalDate? loscamDate { get; set; }
        public int? chepOut { get; set; }
        public int? loscamDehired { get; set; }
        public int? otherExchanged { get; set; }
        public LocalDate? chepDate { get; set; }
        public int? prirolorOut { get; set; }
        public int? prirolorReturned { get; set; }
        public int? prirolorExchanged { get; set; }
        public int? prirolorDehired { get; set; }
        public LocalDate? prirolorDate { get; set; }
    }
}
