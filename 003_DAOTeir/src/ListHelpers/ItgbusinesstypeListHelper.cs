/*
 * Adds two optional string properties to ListHelper, with no logic.
 */
namespace DAOTeir.ListHelpers
{
    public class ItgbusinesstypeListHelper:ListHelper
    {
		public string BusTypeCode { get; set; }

        public string quickSearch { get; set; }

    }
}
