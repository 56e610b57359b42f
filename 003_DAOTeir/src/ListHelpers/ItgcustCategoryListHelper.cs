/*
 * Adds two optional string properties to ListHelper, with no logic.
 */
namespace DAOTeir.ListHelpers
{
	public class ItgcustCategoryListHelper:ListHelper
	{
		public string categoryCode { get; set; }

        public string quickSearch { get; set; }

    }
}
