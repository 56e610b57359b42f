/*
 * Gets, adds and updates service-type rows through the caller's context, keyed by service type,
 * and saves each change as soon as it is made.
 */
using System.Linq;
using EntityModel.Models;
using DAOTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;

namespace DAOTeir.Repository
{
    public class OxcSertrRepository
    {
        private localdbContext _ctx;

        public OxcSertrRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public Oxcsertr Get(string serviceType)
        {
            // Returns null when no row has this service type.
            return _ctx.Oxcsertrs.FirstOrDefault(x => x.ServiceType == serviceType);
        }

        public void Create(Oxcsertr oxcsertr)
        {
            _ctx.Oxcsertrs.Add(oxcsertr);
            _ctx.SaveChanges();
        }

        public void Update(Oxcsertr oxcsertr)
        {
            _ctx.Oxcsertrs.Update(oxcsertr);
            _ctx.SaveChanges();

        }
    }
}
