/*
 * Looks up capacity rows by fleet number or by maximum item count, and adds or updates them with
 * an immediate save.
 */
using System;
using System.Linq;
using EntityModel.Models;
using DAOTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;

namespace DAOTeir.Repository
{
    public class OxvcapaeRepository
    {
        private localdbContext _ctx;

        public OxvcapaeRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public Oxvcapae GetVolume(string fleet_no)
        {
            // Exact fleet-number match; returns null when the fleet has no row.
            return _ctx.Oxvcapaes.FirstOrDefault(x => x.FleetNo.Equals(fleet_no));
        }
        
        /// <summary>
        /// Several rows may share a MaxItems value; this returns only the first one found, or null.
        /// </summary>
        public Oxvcapae Get(int MaxItems)
        {
            return _ctx.Oxvcapaes.FirstOrDefault(x => x.MaxItems == MaxItems);
        }


        public void Create(Oxvcapae oxvcapae)
        {
            _ctx.Oxvcapaes.Add(oxvcapae);
            _ctx.SaveChanges();
        }

        public void Update(Oxvcapae oxvcapae)
        {
            _ctx.Oxvcapaes.Update(oxvcapae);
            _ctx.SaveChanges();

        }
    }
}
