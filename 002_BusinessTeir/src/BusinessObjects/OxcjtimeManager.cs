/*
 * Reads, creates and updates Oxcjtime records through the matching repository.
 */
using BusinessTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using System.Dynamic;

namespace BusinessTeir.BusinessObjects
{
	public class OxcjtimeManager : RootManager
	{

		public OxcjtimeManager(SignedInUserPrivilege signedInUserPrivilege)
		{
			_signedInUserPrivilege = signedInUserPrivilege;
		}

		/// <summary>
		/// Looks up the record by its RefNo.
		/// </summary>
		public Oxcjtime Get(string RefNo)
		{
			return GetOxcjtimeRepository().Get(RefNo);
		}
		public void Create(Oxcjtime oxcjtime)
		{

			GetOxcjtimeRepository().Create(oxcjtime);
		}

		public void Update(Oxcjtime oxcjtime)
		{
			GetOxcjtimeRepository().Update(oxcjtime);
		}

	}
}
