/*
 * Lists and edits Itgcustisu records through their repository, with every list query scoped to a
 * customer code passed alongside the helper. GetGridListEnvelope and GetListEnvelope call the same
 * repository method, but only GetListEnvelope replaces a null helper with a default one. Get,
 * Create and Update pass through unchanged.
 */
using System.Collections.Generic;
using BusinessTeir.BusinessObjects;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;

namespace BusinessTeir.BusinessObjects
{
    public class ItgcustisuManager : RootManager
    {
        public ItgcustisuManager(BusinessTeir.Framework.Utils.SignedInUserPrivilege signedInUserPrivilege)
        {
            _signedInUserPrivilege = signedInUserPrivilege;
        }

        #region --Grid Methods--
        /// <summary>
        /// Passes the helper on as given, even when null, unlike GetListEnvelope below.
        /// </summary>
        public ItgCustIsuListEnvelope GetGridListEnvelope(ItgCustIsuListHelper listHelper, string custcode)
        {
            return GetItgCustIsuRepository().GetListEnvelope(listHelper, custcode);
        }
        public ItgCustIsuListEnvelope GetListEnvelope(ItgCustIsuListHelper listHelper, string custcode)
        {
            if (listHelper == null)
            {
                listHelper = new ItgCustIsuListHelper();
            }

            return GetItgCustIsuRepository().GetListEnvelope(listHelper, custcode);
        }

        public IList<Itgcustisu> GetList(ItgCustIsuListHelper listHelper, string custcode)
        {
            if (listHelper == null)
            {
                listHelper = new ItgCustIsuListHelper();
            }

            return GetItgCustIsuRepository().GetList(listHelper, custcode);
        }

        /// <summary>
        /// Lookup is by int Id, not by customer code.
        /// </summary>
        public Itgcustisu Get(int Id)
        {
            return GetItgCustIsuRepository().Get(Id);
        }
        #endregion

        #region --CRUD Methods--

        public void Create(Itgcustisu itgcustisu)
        {
            GetItgCustIsuRepository().Create(itgcustisu);
        }

        public void Update(Itgcustisu itgcustisu)
        {
            GetItgCustIsuRepository().Update(itgcustisu);
        }
        #endregion
    }
}
