/*
 * Adds three nullable long record numbers to ListHelper, with no logic, so any of them may stay
 * unset.
 */
namespace DAOTeir.ListHelpers
{
    public class CrmtimelinelogListHelper : ListHelper
    {
		public long? recNo { get; set; }

		public long? masterRecNo { get; set; }

		public long? subMasterRecNo { get; set; }
    }
}
