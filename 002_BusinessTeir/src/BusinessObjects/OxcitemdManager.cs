/*
 * Reads, creates and updates Oxcitemd records through the matching repository.
 */
using BusinessTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using System.Dynamic;

namespace BusinessTeir.BusinessObjects
{
	public class OxcitemdManager : RootManager
	{

		public OxcitemdManager(SignedInUserPrivilege signedInUserPrivilege)
		{
			_signedInUserPrivilege = signedInUserPrivilege;
		}

		/// <summary>
		/// Looks up the record by integer id.
		/// </summary>
		public Oxcitemd Get(int id)
		{
			return GetOxcitemdRepository().Get(id);
		}
		public void Create(Oxcitemd oxcitemd)
		{

			GetOxcitemdRepository().Create(oxcitemd);
		}

		public void Update(Oxcitemd oxcitemd)
		{
			GetOxcitemdRepository().Update(oxcitemd);
		}

	}
}
