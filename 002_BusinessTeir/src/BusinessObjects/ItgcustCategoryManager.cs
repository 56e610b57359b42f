/*
 * Manages Itgcustcategory records through their repository, keyed by a category code. It offers a
 * paged list envelope, a plain list, a dropdown list, and lookup, create, update and delete. Only
 * the list methods alter input, by substituting a default helper for null.
 */
using System.Collections.Generic;
using BusinessTeir.BusinessObjects;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;

namespace BusinessTeir.BusinessObjects
{
    public class ItgcustCategoryManager : RootManager
    {
        /// <summary>
        /// Stores the caller's privileges in the field inherited from RootManager.
        /// </summary>
        public ItgcustCategoryManager(BusinessTeir.Framework.Utils.SignedInUserPrivilege signedInUserPrivilege)
        {
            _signedInUserPrivilege = signedInUserPrivilege;
        }

        #region --Grid & Dropdown Methods--

        /// <summary>
        /// A null helper is replaced by a new default ItgcustCategoryListHelper, so the repository
        /// always receives query options.
        /// </summary>
        public ItgcustCategoryListEnvelope GetListEnvelope(ItgcustCategoryListHelper listHelper)
        {
            if (listHelper == null)
            {
                listHelper = new ItgcustCategoryListHelper();
            }

            return GetItgcustcategoryRepository().GetListEnvelope(listHelper);
        }

        public IList<Itgcustcategory> GetList(ItgcustCategoryListHelper listHelper)
        {
            if (listHelper == null)
            {
                listHelper = new ItgcustCategoryListHelper();
            }

            return GetItgcustcategoryRepository().GetList(listHelper);
        }

        /// <summary>
        /// Lookup is by string category code, not a numeric id.
        /// </summary>
        public Itgcustcategory Get(string categoryCode)
        {
            return GetItgcustcategoryRepository().Get(categoryCode);
        }
        #endregion

        #region --CRUD Methods--

        /// <summary>
        /// The Create.
        /// </summary>
        /// <param name="itgcustcategory">The column.</param>
        public void Create(EntityModel.Models.Itgcustcategory itgcustcategory)
        {
            GetItgcustcategoryRepository().Create(itgcustcategory);
        }

        /// <summary>
        /// The Update.
        /// </summary>
        /// <param name="itgcustcategory">The column.</param>
        public void Update(EntityModel.Models.Itgcustcategory itgcustcategory)
        {
            GetItgcustcategoryRepository().Update(itgcustcategory);
        }
        #endregion
        public ItgcustCategoryListEnvelope GetDropdownList()
        {
            return GetItgcustcategoryRepository().GetDropdownList();
        }
        /// <summary>
        /// The code goes straight to the repository's delete; nothing is checked here before that
        /// call.
        /// </summary>
        public void DeleteCustomerCategory(string CategoryCode)
        {
            GetItgcustcategoryRepository().DeleteCustomerCategory(CategoryCode);
        }
    }
}
