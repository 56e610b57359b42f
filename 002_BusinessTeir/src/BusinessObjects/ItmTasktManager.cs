/*
 * Offers a single operation, creating one Itmtaskt record through its repository, after the
 * constructor stores the caller's privileges.
 */
using BusinessTeir.BusinessObjects;
using DAOTeir.ListEnvelopes;
using EntityModel.Models;

namespace BusinessTeir.BusinessObjects
{
    /// <summary>
    /// The <see cref="ItmtasktManager" />.
    /// </summary>
    public class ItmtasktManager : RootManager
    {
        public ItmtasktManager(BusinessTeir.Framework.Utils.SignedInUserPrivilege signedInUserPrivilege)
        {
            _signedInUserPrivilege = signedInUserPrivilege;
        }

        #region --CRUD Methods--

        /// <summary>
        /// The Create.
        /// </summary>
        /// <param name="itmtaskt">The column.</param>
        public void Create(EntityModel.Models.Itmtaskt itmtaskt)
        {
            // The record goes to the repository unchanged; no fields are set or validated here.
            GetItmTasktRepository().Create(itmtaskt);
        }
        #endregion
    }
}
