/*
 * Forwards user-record operations to the Igxxusere repository. These are get, create and update by
 * user id, and login lookups by username and email together or separately. It also has a GetOtp
 * lookup and a password-change save. No method checks its arguments or results, so null handling
 * and matching rules belong to the repository.
 */
using BusinessTeir.BusinessObjects;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;

namespace BusinessTeir.BusinessObjects
{
    /// <summary>
    /// The <see cref="IgxxusereManager" />.
    /// </summary>
    public class IgxxusereManager : RootManager
    {
        /// <summary>
        /// Stores the caller's privileges in the field inherited from RootManager.
        /// </summary>
        public IgxxusereManager(BusinessTeir.Framework.Utils.SignedInUserPrivilege signedInUserPrivilege)
        {
            _signedInUserPrivilege = signedInUserPrivilege;
        }

        #region --CRUD Methods--
        /// <summary>
        /// The Get.
        /// </summary>
        /// <param name="userId">The column.</param>
        /// <returns>The <see cref="EntityModel.Models.Igxxusere"/>.</returns>
        public EntityModel.Models.Igxxusere Get(string userId)
        {
            return GetIgxxusereRepository().Get(userId);
        }

        /// <summary>
        /// The Create.
        /// </summary>
        /// <param name="igxxusere">The column.</param>
        public void Create(EntityModel.Models.Igxxusere igxxusere)
        {
            GetIgxxusereRepository().Create(igxxusere);
        }

        /// <summary>
        /// The Update.
        /// </summary>
        /// <param name="igxxusere">The column.</param>
        public void Update(EntityModel.Models.Igxxusere igxxusere)
        {
            GetIgxxusereRepository().Update(igxxusere);
        }
        #endregion
        /// <summary>
        /// Takes both a username and an email; the two methods below search on one of them alone.
        /// </summary>
        public EntityModel.Models.Igxxusere SearchLogin(string username, string emailAdd)
        {
            return GetIgxxusereRepository().SearchLogin(username, emailAdd);
        }

        public EntityModel.Models.Igxxusere SearchLoginByUsername(string username)
        {
            return GetIgxxusereRepository().SearchLoginByUsername(username);
        }

        public EntityModel.Models.Igxxusere SearchLoginByEmail(string emailAdd)
        {
            return GetIgxxusereRepository().SearchLoginByEmail(emailAdd);
        }
        /// <summary>
        /// Returns a whole Igxxusere rather than a single value; its contents come from the
        /// repository's GetOtp query.
        /// </summary>
        public EntityModel.Models.Igxxusere GetOtp(string userID)
        {


            return GetIgxxusereRepository().GetOtp(userID);
        }
        /// <summary>
        /// Passes the whole user object to a separate repository method from Update, so which
        /// fields are saved is decided there.
        /// </summary>
        public void updatePwd(EntityModel.Models.Igxxusere igxxusere)
        {
            GetIgxxusereRepository().updatePwd(igxxusere);
        }
    }
}
