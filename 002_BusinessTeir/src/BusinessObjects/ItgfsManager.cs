/*
 * Passes Itgf get, create and update calls straight to its repository, with Get keyed by a file
 * id.
 */
using BusinessTeir.BusinessObjects;
using DAOTeir;
using DAOTeir.ListEnvelopes;
using EntityModel.Models;

namespace BusinessTeir.BusinessObjects
{
    public class ItgfsManager : RootManager
    {
        public ItgfsManager(BusinessTeir.Framework.Utils.SignedInUserPrivilege signedInUserPrivilege)
        {
            _signedInUserPrivilege = signedInUserPrivilege;
        }

        /// <summary>
        /// The id is passed as given; the result for an unknown id is whatever the repository
        /// returns.
        /// </summary>
        public Itgf Get(int FileId)
        {
            return GetItgFsRepository().Get(FileId);
        }

        public void Create(Itgf itgfs)
        {
            GetItgFsRepository().Create(itgfs);
        }

        public void Update(Itgf itgfs)
        {
            GetItgFsRepository().Update(itgfs);
        }

    }
}
