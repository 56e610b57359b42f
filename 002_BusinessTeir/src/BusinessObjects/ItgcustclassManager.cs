/*
 * Manages Itgcustclass records through their repository, keyed by a class code. It offers a paged
 * list envelope, a plain list, a dropdown list, and lookup, create, update and delete. The list
 * methods substitute a default helper for null; the rest pass arguments through unchanged.
 */
using System.Collections.Generic;
using BusinessTeir.BusinessObjects;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;

namespace BusinessTeir.BusinessObjects
{
    public class ItgcustclassManager : RootManager
    {
        /// <summary>
        /// Stores the caller's privileges in the field inherited from RootManager.
        /// </summary>
        public ItgcustclassManager(BusinessTeir.Framework.Utils.SignedInUserPrivilege signedInUserPrivilege)
        {
            _signedInUserPrivilege = signedInUserPrivilege;
        }

        #region --Grid & Dropdown Methods--

        /// <summary>
        /// A null helper is replaced by a new default ItgCustClassListHelper before the repository
        /// call.
        /// </summary>
        public ItgCustClassListEnvelope GetListEnvelope(ItgCustClassListHelper listHelper)
        {
            if (listHelper == null)
            {
                listHelper = new ItgCustClassListHelper();
            }

            return GetItgCustClassRepository().GetListEnvelope(listHelper);
        }

        public IList<Itgcustclass> GetList(ItgCustClassListHelper listHelper)
        {
            if (listHelper == null)
            {
                listHelper = new ItgCustClassListHelper();
            }

            return GetItgCustClassRepository().GetList(listHelper);
        }

        /// <summary>
        /// Lookup is by string class code.
        /// </summary>
        public Itgcustclass Get(string ClassCode)
        {
            return GetItgCustClassRepository().Get(ClassCode);
        }
        #endregion

        #region --CRUD Methods--

        /// <summary>
        /// The Create.
        /// </summary>
        /// <param name="itgcustclass">The column.</param>
        public void Create(Itgcustclass itgcustclass)
        {
            GetItgCustClassRepository().Create(itgcustclass);
        }

        /// <summary>
        /// The Update.
        /// </summary>
        /// <param name="itgcustclass">The column.</param>
        public void Update(Itgcustclass itgcustclass)
        {
            GetItgCustClassRepository().Update(itgcustclass);
        }
        #endregion
        public ItgCustClassListEnvelope GetDropdownList()
        {
            return GetItgCustClassRepository().GetDropdownList();
        }

        /// <summary>
        /// The code goes straight to the repository's delete; nothing is checked here before that
        /// call.
        /// </summary>
        public void DeleteCustomerClasses(string ClassCode)
        {
            GetItgCustClassRepository().DeleteCustomerClasses(ClassCode);
        }
    }
}
