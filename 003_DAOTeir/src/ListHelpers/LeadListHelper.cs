/*
 * Adds optional properties to ListHelper with no logic. recNo is long? while salesRepRecNo is a
 * string.
 */
namespace DAOTeir.ListHelpers
{
    public class LeadListHelper:ListHelper
	{
		public long? recNo { get; set; }

		public string salesRepRecNo { get; set; }

		public string companyName { get; set; }

        public string quickSearch { get; set; }

        public string custCode { get; set; }

    }
}
