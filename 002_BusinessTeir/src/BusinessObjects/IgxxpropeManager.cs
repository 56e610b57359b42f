using BusinessTeir.BusinessObjects;
using DAOTeir.ListEnvelopes;

namespace BusinessTeir.BusinessObjects
{
    /// <summary>
    /// The <see cref="IgxxpropeManager" />.
    /// </summary>
    public class IgxxpropeManager : RootManager
    {
        /// <summary>
        /// The signed-in user's privileges are kept on the base manager for later repository calls.
        /// </summary>
        public IgxxpropeManager(BusinessTeir.Framework.Utils.SignedInUserPrivilege signedInUserPrivilege)
        {
            _signedInUserPrivilege = signedInUserPrivilege;
        }

        #region --CRUD Methods--
        /// <summary>
        /// The Get.
        /// </summary>
        /// <param name="module">The column.</param>
        /// <param name="resource">The column.</param>
        /// <returns>The <see cref="EntityModel.Models.Igxxprope"/>.</returns>
        public EntityModel.Models.Igxxprope Get(string module, string resource)
        {
            return GetIgxxpropeRepository().Get(module, resource);
        }

        /// <summary>
        /// The Create.
        /// </summary>
        /// <param name="igxxprope">The column.</param>
        public void Create(EntityModel.Models.Igxxprope igxxprope)
        {
            GetIgxxpropeRepository().Create(igxxprope);
        }

        /// <summary>
        /// The Update.
        /// </summary>
        /// <param name="igxxprope">The column.</param>
        public void Update(EntityModel.Models.Igxxprope igxxprope)
        {
            GetIgxxpropeRepository().Update(igxxprope);
        }
        #endregion
    }
}
