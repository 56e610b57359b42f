/*
 * Keeps a running CurrentQuantity for each equipment code and depot in DepotEquipment rows. Each
 * of the three adjust methods finds the row matching the incoming code and depot and changes its
 * quantity, and does nothing when no row exists; AddEntry is the only method here that inserts a
 * row. A CurrentQuantity of null or -99999 is first replaced by AssignedQuantity, so the first
 * adjustment counts from the assigned amount.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.Linq;
using EntityModel.Models;
using NodaTime;

namespace DAOTeir.Repository
{
    public class DepotEquipmentRepository
    {
        private localdbContext _ctx;

        public DepotEquipmentRepository(localdbContext ctx)
        {
            this._ctx = ctx;
        }

        public void SubtractDepotEquipments(DepotEquipment depotEquipment)
        {
            // search if there is an entry in the Depot equipment  
            DepotEquipment willUpdate = _ctx.DepotEquipments
                .Where(x => x.EquipmentCode == depotEquipment.EquipmentCode && x.DepotCode == depotEquipment.DepotCode).FirstOrDefault();

            if (willUpdate != null)
            {
                // Example: AssignedQuantity 10 with CurrentQuantity null becomes 10, and the
                // decrement then leaves 9. No lower bound is checked before subtracting.
                if (willUpdate.CurrentQuantity == null || willUpdate.CurrentQuantity == -99999)
                {
                    willUpdate.CurrentQuantity = willUpdate.AssignedQuantity;
                }

                willUpdate.CurrentQuantity = willUpdate.CurrentQuantity - 1;

                _ctx.DepotEquipments.Update(willUpdate);
                _ctx.SaveChanges();
            }

        }
        public void BulkAddDepotEquipments(DepotEquipment depotEquipment)
        {
            // search if there is an entry in the Depot equipment  
            DepotEquipment willUpdate = _ctx.DepotEquipments
                .Where(x => x.EquipmentCode == depotEquipment.EquipmentCode && x.DepotCode == depotEquipment.DepotCode).FirstOrDefault();

            if (willUpdate != null)
            {
                if (willUpdate.CurrentQuantity == null || willUpdate.CurrentQuantity == -99999)
                {
                    willUpdate.CurrentQuantity = willUpdate.AssignedQuantity;
                }

                // The incoming entity's CurrentQuantity is the amount to add; if it is null, the
                // nullable sum is null.
                willUpdate.CurrentQuantity = willUpdate.CurrentQuantity + depotEquipment.CurrentQuantity;

                _ctx.DepotEquipments.Update(willUpdate);
                _ctx.SaveChanges();
            }

        }
        public void AddDepotEquipments(DepotEquipment depotEquipment)
        {
            // search if there is an entry in the Depot equipment  
            DepotEquipment willUpdate = _ctx.DepotEquipments
                .Where(x => x.EquipmentCode == depotEquipment.EquipmentCode && x.DepotCode == depotEquipment.DepotCode).FirstOrDefault();

            if (willUpdate != null)
            {
                if (willUpdate.CurrentQuantity == null || willUpdate.CurrentQuantity == -99999)
                {
                    willUpdate.CurrentQuantity = willUpdate.AssignedQuantity;
                }

                // Follows the same reset rule as the subtract path, then adds exactly one.
                willUpdate.CurrentQuantity = willUpdate.CurrentQuantity + 1;

                _ctx.DepotEquipments.Update(willUpdate);
                _ctx.SaveChanges();
            }
        }

        public void AddEntry(DepotEquipment depotEquipment)
        {
            // Inserts without checking for an existing row with the same equipment code and depot.
            _ctx.DepotEquipments.Add(depotEquipment);
            _ctx.SaveChanges();
        }

        public List<DepotEquipment> GetEquipments(string depot)
        {
            return _ctx.DepotEquipments
                       .Where(x => x.DepotCode.Equals(depot))
                       .ToList();
        }
    }
}
