/*
 * Reads, creates and updates Oxccpale records by delegating each call to the matching repository.
 */
using BusinessTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using System.Dynamic;

namespace BusinessTeir.BusinessObjects
{
	public class OxccpaleManager : RootManager
	{
        public OxccpaleManager(SignedInUserPrivilege signedInUserPrivilege)
		{
            _signedInUserPrivilege = signedInUserPrivilege;
        }

        /// <summary>
        /// Looks up the record by consignment doc number.
        /// </summary>
        public Oxccpale Get(int ConDocNo)
        {
            return GetOxccpaleRepository().Get(ConDocNo);
        }
        public void Create(Oxccpale oxccpale)
        {

            GetOxccpaleRepository().Create(oxccpale);
        }

        public void Update(Oxccpale oxccpale)
        {
            GetOxccpaleRepository().Update(oxccpale);
        }
    }
}
