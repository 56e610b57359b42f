/*
 * Base for every manager here, holding the signed-in user's privilege that subclass constructors
 * set.
 */
using BusinessTeir.Framework.Utils;
using DAOTeir.Repository;

namespace BusinessTeir.BusinessObjects
{
    public class RootManager : RepositoryContext
    {
        protected SignedInUserPrivilege _signedInUserPrivilege;

        public RootManager()
        {
            
        }
    }
}
