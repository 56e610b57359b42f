using System.Collections.Generic;
using BusinessTeir.BusinessObjects;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;

namespace BusinessTeir.BusinessObjects
{
    /// <summary>
    /// The <see cref="ItgslSprManager" />.
    /// </summary>
    public class ItgslSprManager : RootManager
    {
        /// <summary>
        /// Account managers are stored as Itgslspr rows, and their login users as Igxxusere rows.
        /// </summary>
        public ItgslSprManager(BusinessTeir.Framework.Utils.SignedInUserPrivilege signedInUserPrivilege)
        {
            _signedInUserPrivilege = signedInUserPrivilege;
        }

        #region --Grid & Dropdown Methods--
        /// <summary>
        /// The GetListEnvelope.
        /// </summary>
        /// <param name="listHelper">The column.</param>
        /// <returns>The <see cref="ItgslSprListEnvelope"/>.</returns>
        public ItgslSprListEnvelope GetListEnvelope(ItgslSprListHelper listHelper)
        {
            // A null helper is swapped for a default one before the repository is called.
            if (listHelper == null)
            {
                listHelper = new ItgslSprListHelper();
            }

            return GetItgslSprRepository().GetListEnvelope(listHelper);
        }

        /// <summary>
        /// The GetList.
        /// </summary>
        /// <param name="listHelper">The column.</param>
        /// <returns>The <see cref="IList{Itgslspr}"/>.</returns>
        public IList<Itgslspr> GetList(ItgslSprListHelper listHelper)
        {
            // Same null-helper default as GetListEnvelope.
            if (listHelper == null)
            {
                listHelper = new ItgslSprListHelper();
            }

            return GetItgslSprRepository().GetList(listHelper);
        }

        /// <summary>
        /// The Get.
        /// </summary>
        /// <param name="smanCode">The column.</param>
        /// <returns>The <see cref="Itgslspr"/>.</returns>
        public Itgslspr Get(string smanCode)
        {
            return GetItgslSprRepository().Get(smanCode);
        }
        #endregion

        #region --CRUD Methods--

        /// <summary>
        /// The Create.
        /// </summary>
        /// <param name="itgslspr">The column.</param>
        public void Create(Itgslspr itgslspr)
        {
            GetItgslSprRepository().Create(itgslspr);
        }

        /// <summary>
        /// The Update.
        /// </summary>
        /// <param name="itgslspr">The column.</param>
        public void Update(Itgslspr itgslspr)
        {
            GetItgslSprRepository().Update(itgslspr);
        }

        /// <summary>
        /// The Createuser.
        /// </summary>
        /// <param name="igxxusere">The column.</param>
        public void Createuser(Igxxusere igxxusere)
        {
            GetIgxxusereRepository().Create(igxxusere);
        }

        /// <summary>
        /// The Updateuser.
        /// </summary>
        /// <param name="igxxusere">The column.</param>
        public void Updateuser(Igxxusere igxxusere)
        {
            GetIgxxusereRepository().Update(igxxusere);
        }
        #endregion

        public ItgslSprListEnvelope GetDropdownList()
        {
            return GetItgslSprRepository().GetDropdownList();
        }

        /// <summary>
        /// Removes an account manager by user id through the repository's DeleteUser call.
        /// </summary>
        public void DeleteAccountManager(string userId)
        {
            GetItgslSprRepository().DeleteUser(userId);
        }

        /// <summary>
        /// Lists login users rather than account managers, with a default helper when given null.
        /// </summary>
        public IgxxusereListEnvelope GetUserListEnvelope(IgxxusereListHelper listHelper)
        {
            if (listHelper == null)
            {
                listHelper = new IgxxusereListHelper();
            }

            return GetIgxxusereRepository().GetListEnvelope(listHelper);
        }
    }
}
