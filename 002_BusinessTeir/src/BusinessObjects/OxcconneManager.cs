/*
 * Gives access to consignment (Oxcconne) records as a list envelope, by key, by customer, by
 * reference and by number, delegating each call to the repository.
 */
using BusinessTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using System.Collections.Generic;
using System.Dynamic;

namespace BusinessTeir.BusinessObjects
{
	public class OxcconneManager : RootManager
	{

		public OxcconneManager(SignedInUserPrivilege signedInUserPrivilege)
		{
			_signedInUserPrivilege = signedInUserPrivilege;
		}


		public OxcconneListEnvelope GetListEnvelope(OxcconneListHelper listHelper)
		{
			if (listHelper == null)
			{
				// A null helper is replaced with a default one, so the repository always receives
				// an instance.
				listHelper = new OxcconneListHelper();

			}

			return GetOxcconneRepository().GetListEnvelope(listHelper);
		}

        /// <summary>
        /// A consignment is identified by both its doc number and its carrier id.
        /// </summary>
        public Oxcconne Get(int DocNo, int carrierid)
        {
            return GetOxcconneRepository().Get(DocNo,carrierid);
        }

        /// <summary>
        /// Delegates to ConsignmentIByCustomer for all consignments of a customer code.
        /// </summary>
        public List<Oxcconne> GetListByCustomer(string custcode)
        {
            return GetOxcconneRepository().ConsignmentIByCustomer(custcode);
        }
        /// <summary>
        /// Despite its name, returns a single consignment for the given reference.
        /// </summary>
        public Oxcconne ConsignmentsList(string conref)
        {
            return GetOxcconneRepository().ConsignmentsList(conref);
        }

        public Oxcconne GetConDetails(string conNo)
        {
            return GetOxcconneRepository().GetConDetails(conNo);
        }

        public Oxcconne GetConStage(string conref)
        {
            return GetOxcconneRepository().GetConStage(conref);
        }
    }
}
