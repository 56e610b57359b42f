/*
 * Loads, adds and updates Vehiclestatus rows by fleet number through the injected localdbContext,
 * saving each change as soon as it is made.
 */
using EntityModel.Models;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using DAOTeir.Framework.Utils;
using System.Linq;

namespace DAOTeir.Repository
{
    public class VehicleStatusRepository
    {
        private localdbContext _ctx;

        public VehicleStatusRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public Vehiclestatus Get(string Fleetno)
        {
            // Returns null if no row has this fleet number.
            return _ctx.Vehiclestatuses.FirstOrDefault(x => x.Fleetno == Fleetno);
        }

        public void Create(Vehiclestatus vehiclestatus)
        {
            _ctx.Vehiclestatuses.Add(vehiclestatus);
            _ctx.SaveChanges();
        }
        public void Update(Vehiclestatus vehiclestatus)
        {
            _ctx.Vehiclestatuses.Update(vehiclestatus);
            // Marks the whole entity as modified and writes it immediately.
            _ctx.SaveChanges();
        }
        
    }
}
