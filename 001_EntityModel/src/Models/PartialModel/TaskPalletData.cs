/*
 * Carries the counts of pallets out, exchanged, dehired and returned for three pallet pools, each
 * with its own date and reference; the third pool also names its type in otherType.
 */
namespace EntityModel.Models.PartialModel
{
    /// <summary>
    /// Pallet movements sent with a task; the dates are in milliseconds since 1970 UTC.
    /// </summary>
    public class TaskPalletData
    {
        public int? chepOut { get; set; }
        public int? chepExchanged { get; set; }
        public int? chepDehired { get; set; }
        public int? chepReturned { get; set; }
        /// <summary>
        /// The date fields are non-nullable longs, so a date that is not sent arrives as 0, the
        /// 1970 epoch itself.
        /// </summary>
        public long chepDate { get; set; }
        public string chepRefNo { get; set; }
        public int? loscamOut { get; set; }
        public int? loscamExchanged { get; set; }
        public int? loscamDehired { get; set; }
        public int? loscamReturned { get; set; }
        public long loscamDate { get; set; }
        public string loscamRefNo { get; set; }
        public int? otherOut { get; set; }
        public int? otherExchanged { get; set; }
        public int? otherDehired { get; set; }
        public int? otherReturned { get; set; }
        public long otherDate { get; set; }
        public string otherRefNo { get; set; }
        public string otherType { get; set; }
    }
}
