/*
 * Holds a large set of optional properties on top of ListHelper, none with logic of its own.
 * Numbers are nullable ints or doubles, and everything else is a string, so any member can stay
 * null.
 */
namespace DAOTeir.ListHelpers
{
	public class ItgCustIsuListHelper : ListHelper
	{
		public int? Id { get; set; }

		public string AddId { get; set; }

		public string UpdateId { get; set; }

		public string CustCode { get; set; }

		public string BusName { get; set; }

		public string ContactName { get; set; }

		public string Phone { get; set; }

		public string MobilePhone { get; set; }

		public string Fax { get; set; }

		public string EmailAddress { get; set; }

		public int? ConDocNo { get; set; }

		public string ConDocType { get; set; }

		public string ConRefNo { get; set; }

		/// <summary>
		/// ConDate, like ManifestDate and ManifestTime below, is a string rather than a DateTime,
		/// so no format is enforced here.
		/// </summary>
		public string ConDate { get; set; }

		public string SendName { get; set; }

		public string SendAddress { get; set; }

		public string RecvName { get; set; }

		public string RecvAddress { get; set; }

		/// <summary>
		/// ItemQty, PalletQty and Weight are double?, so fractional amounts are allowed and null
		/// means unset.
		/// </summary>
		public double? ItemQty { get; set; }

		public double? PalletQty { get; set; }

		public string Status { get; set; }

		public string IssueType { get; set; }

		public string Priority { get; set; }

		public string Problem { get; set; }

		public string Solution { get; set; }

		public string DelegatedTo { get; set; }

		public string ManifestDate { get; set; }

		public string ManifestTime { get; set; }

		public string SendContact { get; set; }

		public string SendPh { get; set; }

		public string RecvContact { get; set; }

		public string RecvPh { get; set; }

		public string ChargeLoc { get; set; }

		public string ActivityLog { get; set; }

		public string ManifestNo { get; set; }

		public int? ManifestDoc { get; set; }

		public double? Weight { get; set; }

		public string EmailTo { get; set; }

		public int? WhOrdDocNo { get; set; }

        public string quickSearch { get; set; }
    }
}
