/*
 * Adds three optional properties to ListHelper, all nullable, with no logic.
 */
namespace DAOTeir.ListHelpers
{
    public class DealStageListHelper : ListHelper
    {
		public long? recNo { get; set; }

		public long? dealRecNo { get; set; }

		public string quickSearch { get; set; }
    }
}
