/*
 * Adds seven optional properties to ListHelper. All are strings except the nullable Id, and none
 * is validated here.
 */
namespace DAOTeir.ListHelpers
{
    public class IgtllocarListHelper:ListHelper
	{
		public int? Id { get; set; }

		public string Suburb { get; set; }

		public string Postcode { get; set; }

		public string State { get; set; }

		public string Country { get; set; }

		public string LocCode { get; set; }

		public string Depot { get; set; }


	}
}
