/*
 * Adds three optional string properties to ListHelper, with no logic.
 */
namespace DAOTeir.ListHelpers
{
	public class ItgCustClassListHelper : ListHelper
	{
		public string ClassCode { get; set; }

		public string Description { get; set; }

        public string quickSearch { get; set; }

    }
}
