/*
 * Holds four optional properties on top of ListHelper, each able to stay null, with no logic of
 * its own.
 */
namespace DAOTeir.ListHelpers
{
	public class CrmDropdownListHelper : ListHelper
	{

		public long? recNo { get; set; }

		public string quickSearch { get; set; }

        public string entityType { get; set; }

        public string fieldName { get; set; }

    }
}
