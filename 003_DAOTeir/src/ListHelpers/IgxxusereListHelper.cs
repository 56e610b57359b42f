/*
 * Adds optional properties to ListHelper with no logic. The two int? values and two bool? flags
 * stay null when unset, so a null flag is distinct from false. The expiry and lock values are
 * strings, not dates or bools.
 */
using NodaTime;

namespace DAOTeir.ListHelpers
{
	public class IgxxusereListHelper : ListHelper
	{
		public string UserId { get; set; }

		public string UserName { get; set; }

		public string CredExp { get; set; }

		public string AccountExp { get; set; }

		public string AccountLock { get; set; }

		public int? Gpspullingrate { get; set; }

		public int? Gpsqueuesize { get; set; }

		public string EmailAddress { get; set; }

		public string DepotCode { get; set; }

		public bool? isVerticalManager { get; set; }

		public bool? isAccountManager { get; set; }

        public string quickSearch { get; set; }
    }
}
