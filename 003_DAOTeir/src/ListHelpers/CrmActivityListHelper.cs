/*
 * Holds optional activity criteria as plain read-write properties added on top of ListHelper.
 * Every member can stay null, and nothing here checks one member against another.
 */
using System;
using System.Collections.Generic;
namespace DAOTeir.ListHelpers
{
	public class CrmActivityListHelper : ListHelper
	{
		public long? recNo { get; set; }

		public string salesRepRecNo { get; set; }

		public string custCode { get; set; }

		public long? contactRecNo { get; set; }

		public long? leadRecNo { get; set; }

		public long? dealRecNo { get; set; }

		public string subject { get; set; }

		public string location { get; set; }

		/// <summary>
		/// Sits beside statusList and status, with nothing linking the three, so each must be set
		/// on its own.
		/// </summary>
		public string statusIn { get; set; }

		public List<int> statusList { get; set; }

		public string status { get; set; }

		public string quickSearch { get; set; }

		/// <summary>
		/// This flag and the four after it are strings rather than bools, and no value is enforced
		/// here.
		/// </summary>
		public string overDue { get; set; }

		public string dueToday { get; set; }

		public string dueThisWeek { get; set; }

		public string lastWeek { get; set; }

		public string allScheduled { get; set; }

		public string ownerName { get; set; }

		public string customerName { get; set; }

		public string contactName { get; set; }

		public string dealName { get; set; }

		public string leadName { get; set; }


		/// <summary>
		/// Nothing here keeps fromStartDate before toStartDate.
		/// </summary>
		public DateTime? fromStartDate { get; set; }

		public DateTime? toStartDate { get; set; }

		public string recordtype { get; set; }

    }
}
