/*
 * Loads, adds and updates Vehicletracking rows by Id through the injected localdbContext; each
 * write is saved at once, and Update hands back the tracked entity.
 */
using EntityModel.Models;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using DAOTeir.Framework.Utils;
using System.Linq;

namespace DAOTeir.Repository
{
    public class VehicleTrackingRepository
    {
        private localdbContext _ctx;

        public VehicleTrackingRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public Vehicletracking Get(int Id)
        {
            return _ctx.Vehicletrackings.FirstOrDefault(x => x.Id == Id);
        }

        public void Create(Vehicletracking vehicletracking)
        {
            _ctx.Vehicletrackings.Add(vehicletracking);
            // Saves immediately, so the row is in the database once Create returns.
            _ctx.SaveChanges();
        }

        public Vehicletracking Update(Vehicletracking vehicletracking)
        {
            // A row with no Id yet is inserted; one with an Id is updated in place.
            var result = _ctx.Vehicletrackings.Update(vehicletracking);
            _ctx.SaveChanges();

            // Returns the entity the context tracks, which after SaveChanges holds any Id the
            // database generated on insert.
            return result.Entity;
        }

    }
}
