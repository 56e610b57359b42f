/*
 * Reads, creates and updates Oxcadmfcur records, keyed by customer code, by delegating each call
 * to the matching repository.
 */
using BusinessTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using System.Dynamic;

namespace BusinessTeir.BusinessObjects
{
	public class OxcadmfcurManager : RootManager
	{
        /// <summary>
        /// Keeps the signed-in user's privilege in the inherited field.
        /// </summary>
        public OxcadmfcurManager(SignedInUserPrivilege signedInUserPrivilege)
		{
            _signedInUserPrivilege = signedInUserPrivilege;
		}
        public Oxcadmfcur Get(string CustCode)
        {
            return GetOxcadmfcurRepository().Get(CustCode);
        }

        public void Create(Oxcadmfcur oxrflpce)
        {

            GetOxcadmfcurRepository().Create(oxrflpce);
        }

        public void Update(Oxcadmfcur oxrflpce)
        {

            GetOxcadmfcurRepository().Update(oxrflpce);
        }
    }
}
