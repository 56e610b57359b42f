/*
 * Serves Oxcadmfee data both as a list envelope built from a list helper and as a dropdown list,
 * by delegating to the repository.
 */
using BusinessTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using System.Dynamic;

namespace BusinessTeir.BusinessObjects
{
	public class OxcadmfeeManager : RootManager
	{

		public OxcadmfeeManager(SignedInUserPrivilege signedInUserPrivilege)
		{
			_signedInUserPrivilege = signedInUserPrivilege;
		}


		public OxcadmfeeListEnvelope GetListEnvelope(OxcadmfeeListHelper listHelper)
		{
			// A null helper is replaced with a default one, so the repository always receives an
			// instance.
			if (listHelper == null)
			{
				listHelper = new OxcadmfeeListHelper();

			}

			return GetOxcadmfeeRepository().GetListEnvelope(listHelper);
		}




		public OxcadmfeeListEnvelope GetDropdownList()
		{
            return GetOxcadmfeeRepository().GetDropdownList();

		}
		



	}
}
