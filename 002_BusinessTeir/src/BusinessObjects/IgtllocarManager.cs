/*
 * Exposes Igtllocar records through their repository: a paged list envelope, a plain list, a
 * dropdown list, and get, create and update by Id. Both list methods accept a null helper and
 * substitute a default one, so callers may omit query options.
 */
using System.Collections.Generic;
using BusinessTeir.BusinessObjects;
using DAOTeir;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;

namespace BusinessTeir.BusinessObjects
{
    public class IgtllocarManager : RootManager
    {
        public IgtllocarManager(BusinessTeir.Framework.Utils.SignedInUserPrivilege signedInUserPrivilege)
        {
            _signedInUserPrivilege = signedInUserPrivilege;
        }

        #region --Grid & Dropdown Methods--

        public IgtllocarListEnvelope GetListEnvelope(IgtllocarListHelper listHelper)
        {
            // A null helper is replaced by a new default IgtllocarListHelper, so the repository
            // never receives null from this method.
            if (listHelper == null)
            {
                listHelper = new IgtllocarListHelper();
            }

            return GetIgtllocarRepository().GetListEnvelope(listHelper);
        }

        public IList<Igtllocar> GetList(IgtllocarListHelper listHelper)
        {
            if (listHelper == null)
            {
                listHelper = new IgtllocarListHelper();
            }

            return GetIgtllocarRepository().GetList(listHelper);
        }

        /// <summary>
        /// Takes no helper, so the dropdown's contents are decided entirely by the repository.
        /// </summary>
        public IgtllocarListEnvelope GetDropdownList()
        {
            return GetIgtllocarRepository().GetDropdownList();
        }
        #endregion

        #region --CRUD Methods--

        public Igtllocar Get(int Id)
        {
            return GetIgtllocarRepository().Get(Id);
        }

        public void Create(Igtllocar igtllocar)
        {
            GetIgtllocarRepository().Create(igtllocar);
        }

        public void Update(Igtllocar igtllocar)
        {
            GetIgtllocarRepository().Update(igtllocar);
        }
        #endregion
    }
}
