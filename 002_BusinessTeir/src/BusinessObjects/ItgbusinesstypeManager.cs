/*
 * Manages Itgbusinesstype records through their repository, all keyed by a business-type code. It
 * offers a paged list envelope, a plain list, a dropdown list, and lookup, create, update and
 * delete. The list methods substitute a default helper for null; everything else passes through
 * unchanged.
 */
using System.Collections.Generic;
using BusinessTeir.BusinessObjects;
using DAOTeir;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;

namespace BusinessTeir.BusinessObjects
{
    public class ItgbusinesstypeManager : RootManager
    {
        /// <summary>
        /// Stores the caller's privileges in the field inherited from RootManager.
        /// </summary>
        public ItgbusinesstypeManager(BusinessTeir.Framework.Utils.SignedInUserPrivilege signedInUserPrivilege)
        {
            _signedInUserPrivilege = signedInUserPrivilege;
        }

        #region --Grid & Dropdown Methods--

        /// <summary>
        /// A null helper is replaced by a new default ItgbusinesstypeListHelper before the
        /// repository call.
        /// </summary>
        public ItgbusinesstypeListEnvelope GetListEnvelope(ItgbusinesstypeListHelper listHelper)
        {
            if (listHelper == null)
            {
                listHelper = new ItgbusinesstypeListHelper();
            }

            return GetItgbusinesstypeRepository().GetListEnvelope(listHelper);
        }

        public IList<Itgbusinesstype> GetList(ItgbusinesstypeListHelper listHelper)
        {
            if (listHelper == null)
            {
                listHelper = new ItgbusinesstypeListHelper();
            }

            return GetItgbusinesstypeRepository().GetList(listHelper);
        }

        /// <summary>
        /// Lookup is by string code rather than a numeric id.
        /// </summary>
        public Itgbusinesstype Get(string busTypeCode)
        {
            return GetItgbusinesstypeRepository().Get(busTypeCode);
        }
        #endregion

        #region --CRUD Methods--

        /// <summary>
        /// The Create.
        /// </summary>
        /// <param name="itgbusinesstype">The column.</param>
        public void Create(Itgbusinesstype itgbusinesstype)
        {
            GetItgbusinesstypeRepository().Create(itgbusinesstype);
        }

        /// <summary>
        /// The Update.
        /// </summary>
        /// <param name="itgbusinesstype">The column.</param>
        public void Update(Itgbusinesstype itgbusinesstype)
        {
            GetItgbusinesstypeRepository().Update(itgbusinesstype);
        }
        #endregion
        public ItgbusinesstypeListEnvelope GetDropdownList()
        {
            return GetItgbusinesstypeRepository().GetDropdownList();
        }

        /// <summary>
        /// The code goes straight to the repository's delete; nothing is checked here before that
        /// call.
        /// </summary>
        public void DeleteBusinessType(string busTypeCode)
        {
            GetItgbusinesstypeRepository().DeleteBusinessType(busTypeCode);
        }
    }
}
