/*
 * Lists, creates and updates Oxclocar records by delegating each call to the matching repository.
 */
using BusinessTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using System.Collections.Generic;
using System.Dynamic;

namespace BusinessTeir.BusinessObjects
{
	public class OxclocarManager : RootManager
	{
		public OxclocarManager(SignedInUserPrivilege signedInUserPrivilege)
		{
			_signedInUserPrivilege = signedInUserPrivilege;
		}

		/// <summary>
		/// Returns a list for the given code rather than a single record.
		/// </summary>
		public List<Oxclocar> GetOxclocarList(string Code)
		{
            return GetOxclocarRepository().GetOxclocarList(Code);
		}

		public void Create(Oxclocar oxclocar)
		{

			GetOxclocarRepository().Create(oxclocar);
		}

		public void Update(Oxclocar oxclocar)
		{
			GetOxclocarRepository().Update(oxclocar);
		}

	}
}
