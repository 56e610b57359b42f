/*
 * Only stores the signed-in user's privileges; the class declares no operations beyond what it
 * inherits from RootManager.
 */
using BusinessTeir.BusinessObjects;
using DAOTeir;
using DAOTeir.ListEnvelopes;
using EntityModel.Models;

namespace BusinessTeir.BusinessObjects
{
    public class ItgreqservicesManager : RootManager
    {
        public ItgreqservicesManager(BusinessTeir.Framework.Utils.SignedInUserPrivilege signedInUserPrivilege)
        {
            _signedInUserPrivilege = signedInUserPrivilege;
        }
    }
}
