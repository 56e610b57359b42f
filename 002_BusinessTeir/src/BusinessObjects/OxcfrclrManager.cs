/*
 * Reads, creates and updates Oxcfrclr records by delegating each call to the matching repository.
 */
using BusinessTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using System.Dynamic;

namespace BusinessTeir.BusinessObjects
{
	public class OxcfrclrManager : RootManager
	{

		public OxcfrclrManager(SignedInUserPrivilege signedInUserPrivilege)
		{
			_signedInUserPrivilege = signedInUserPrivilege;
		}
        /// <summary>
        /// Looks up the record by its fcCode.
        /// </summary>
        public Oxcfrclr Get(string fcCode)
        {
            return GetOxcfrclrRepository().Get(fcCode);
        }
        public void Create(Oxcfrclr oxcfrclr)
        {

            GetOxcfrclrRepository().Create(oxcfrclr);
        }

        public void Update(Oxcfrclr oxcfrclr)
        {

            GetOxcfrclrRepository().Update(oxcfrclr);
        }
    }
}
