/*
 * Business-layer class that sends Stxmtaxr list, lookup, create and update requests unchanged to
 * the Stxmtaxr repository supplied by RootManager. The constructor records the signed-in user's
 * privilege on the inherited field. List calls swap a null helper for a fresh StxMtaxrListHelper,
 * so callers may pass null to get the repository's default listing.
 */
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel;
using EntityModel.Models;
using System.Collections.Generic;
using BusinessTeir.Framework.Utils;

namespace BusinessTeir.BusinessObjects
{
    public class StxMtaxrManager : RootManager
    {
        public StxMtaxrManager(SignedInUserPrivilege signedInUserPrivilege)
        {
            this._signedInUserPrivilege = signedInUserPrivilege;
        }

        public StxMtaxrListEnvelope GetListEnvelope(StxMtaxrListHelper listHelper)
        {
            if (listHelper == null) listHelper = new StxMtaxrListHelper();
            return this.GetStxMtaxrRepository().GetListEnvelope(listHelper);
        }

        public IList<Stxmtaxr> GetList(StxMtaxrListHelper listHelper)
        {
            if (listHelper == null) listHelper = new StxMtaxrListHelper();
            return this.GetStxMtaxrRepository().GetList(listHelper);
        }

        /// <summary>
        /// Looks up a single record by its mtaxCode key, passed on without trimming or a null
        /// check.
        /// </summary>
        public Stxmtaxr Get(string mtaxCode)
        {
            return this.GetStxMtaxrRepository().Get(mtaxCode);
        }

        public void Create(Stxmtaxr stxmtaxr)
        {
            this.GetStxMtaxrRepository().Create(stxmtaxr);
        }

        public void Update(Stxmtaxr stxmtaxr)
        {
            this.GetStxMtaxrRepository().Update(stxmtaxr);
        }
    }
}
