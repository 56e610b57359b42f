using System.Collections.Generic;
using BusinessTeir.BusinessObjects;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;

namespace BusinessTeir.BusinessObjects
{
    /// <summary>
    /// The <see cref="ItmTaskcManager" />.
    /// </summary>
    public class ItmTaskcManager : RootManager
    {
        /// <summary>
        /// Business facade for Itmtaskc records, keyed by document number.
        /// </summary>
        public ItmTaskcManager(BusinessTeir.Framework.Utils.SignedInUserPrivilege signedInUserPrivilege)
        {
            _signedInUserPrivilege = signedInUserPrivilege;
        }

        #region --CRUD Methods--
        /// <summary>
        /// The Get.
        /// </summary>
        /// <param name="docNo">The column.</param>
        /// <returns>The <see cref="Itmtaskc"/>.</returns>
        public Itmtaskc Get(int docNo)
        {
            return GetItmTaskcRepository().Get(docNo);
        }

        /// <summary>
        /// The Create.
        /// </summary>
        /// <param name="itmtaskc">The column.</param>
        public void Create(List<EntityModel.Models.Itmtaskc> itmtaskc)
        {
            GetItmTaskcRepository().Create(itmtaskc);
        }

        /// <summary>
        /// The Update.
        /// </summary>
        /// <param name="itmtaskc">The column.</param>
        public void Update(EntityModel.Models.Itmtaskc itmtaskc)
        {
            GetItmTaskcRepository().Update(itmtaskc);
        }
        #endregion
    }
}
