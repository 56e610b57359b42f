/*
 * Keeps a database context passed in through its constructor and defines no operations on it.
 */
using EntityModel.Models;

namespace DAOTeir.Repository
{
    public class ApiCallRepository
    {
        localdbContext _ctx;

        public ApiCallRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }
    }
}
