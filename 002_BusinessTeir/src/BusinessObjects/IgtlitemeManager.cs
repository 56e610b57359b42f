/*
 * Passes Igtliteme get, create and update calls unchanged to its repository, after the constructor
 * stores the caller's privileges.
 */
using BusinessTeir.BusinessObjects;
using DAOTeir;
using DAOTeir.ListEnvelopes;
using EntityModel.Models;

namespace BusinessTeir.BusinessObjects
{
    public class IgtlitemeManager : RootManager
    {
        public IgtlitemeManager(BusinessTeir.Framework.Utils.SignedInUserPrivilege signedInUserPrivilege)
        {
            _signedInUserPrivilege = signedInUserPrivilege;
        }

        /// <summary>
        /// Returns whatever the repository returns for Id, including when no row matches.
        /// </summary>
        public Igtliteme Get(int Id)
        {
            return GetIgtlitemeRepository().Get(Id);
        }

        public void Create(Igtliteme igtliteme)
        {
            GetIgtlitemeRepository().Create(igtliteme);
        }

        public void Update(Igtliteme igtliteme)
        {
            GetIgtlitemeRepository().Update(igtliteme);
        }
    }
}
