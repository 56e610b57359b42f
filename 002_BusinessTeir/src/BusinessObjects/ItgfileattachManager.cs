/*
 * Handles file attachments through the Itgfileattach repository. It offers get, create and update
 * by Id and a separate PhotoAttach save. It also has lookups keyed by manNo for photos and
 * signatures, each with a separate unloading variant.
 */
using System.Collections.Generic;
using BusinessTeir.BusinessObjects;
using DAOTeir;
using DAOTeir.ListEnvelopes;
using EntityModel.Models;

namespace BusinessTeir.BusinessObjects
{
    public class ItgfileattachManager : RootManager
    {
        public ItgfileattachManager(BusinessTeir.Framework.Utils.SignedInUserPrivilege signedInUserPrivilege)
        {
            _signedInUserPrivilege = signedInUserPrivilege;
        }

        public Itgfileattach Get(int Id)
        {
            return GetItgFileAttachRepository().Get(Id);
        }

        public void Create(Itgfileattach itgfileattach)
        {
            GetItgFileAttachRepository().Create(itgfileattach);
        }

        public void Update(Itgfileattach itgfileattach)
        {
            GetItgFileAttachRepository().Update(itgfileattach);
        }

        public void PhotoAttach(Itgfileattach itgfileattach)
        {
            GetItgFileAttachRepository().PhotoAttach(itgfileattach);
        }

        public List<Itgfileattach> GetPhotos(string manNo)
        {
            return GetItgFileAttachRepository().GetPhotos(manNo);
        }
        /// <summary>
        /// Takes the same manNo key as GetPhotos but calls the repository's unloading query.
        /// </summary>
        public List<Itgfileattach> GetPhotosUnloading(string manNo)
        {
            return GetItgFileAttachRepository().GetPhotosUnloading(manNo);
        }

        public Itgfileattach GetSign(string manNo)
        {
            return GetItgFileAttachRepository().GetSign(manNo);
        }

        /// <summary>
        /// Counterpart of GetSign for unloading; both return a single attachment rather than a
        /// list.
        /// </summary>
        public Itgfileattach GetUnloadSign(string manNo)
        {
            return GetItgFileAttachRepository().GetUnloadSign(manNo);
        }
    }
}
