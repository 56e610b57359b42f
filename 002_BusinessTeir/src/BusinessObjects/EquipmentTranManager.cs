/*
 * Forwards equipment transaction operations to the equipment-transaction repository. These cover
 * recording equipment loaded onto or unloaded from a vehicle, raising or lowering a loaded
 * quantity, bulk unloading, and listing loaded equipment by document number. Several public names
 * differ from the repository methods they call, so check that mapping before renaming anything.
 */
using System.Collections.Generic;
using System.Numerics;
using BusinessTeir.BusinessObjects;
using DAOTeir;
using DAOTeir.ListEnvelopes;
using EntityModel.Models;

namespace BusinessTeir.BusinessObjects
{
    public class EquipmentTranManager : RootManager
    {
        public EquipmentTranManager(BusinessTeir.Framework.Utils.SignedInUserPrivilege signedInUserPrivilege)
        {
            _signedInUserPrivilege = signedInUserPrivilege;
        }

        public void AddEquipmentsUnLoaded(EntityModel.Models.EquipmentTran equipmenttrans)
        {
            GetEquipmentTranRepository().AddEquipmentsUnLoaded(equipmenttrans);
        }

        /// <summary>
        /// Maps to the repository's decrement; UpdateEquipmentsLoaded below is the matching
        /// increment.
        /// </summary>
        public void DecreaseEquipmentsLoaded(EntityModel.Models.EquipmentTran equipmenttrans)
        {
            GetEquipmentTranRepository().EquipmentLoadedQuantityDecrement(equipmenttrans);
        }

        public void BulkUnloading(EntityModel.Models.EquipmentTran equipmenttrans)
        {
            GetEquipmentTranRepository().BulkUnloading(equipmenttrans);
        }

        public void UpdateEquipmentsLoaded(EntityModel.Models.EquipmentTran equipmenttrans)
        {
            GetEquipmentTranRepository().EquipmentLoadedQuantityIncrement(equipmenttrans);
        }

        /// <summary>
        /// Calls EquipmentLoadedOnVehicle, not a repository Add method.
        /// </summary>
        public void AddEquipmentsLoaded(EntityModel.Models.EquipmentTran equipmenttrans)
        {
            GetEquipmentTranRepository().EquipmentLoadedOnVehicle(equipmenttrans);
        }

        public List<EquipmentTran> GetLoadedEquipments(int docno)
        {
            return GetEquipmentTranRepository().GetLoadedEquipments(docno);
        }

        /// <summary>
        /// Takes the same docno as GetLoadedEquipments but runs a separate manifest query.
        /// </summary>
        public List<EquipmentTran> GetManifestLoadedEquipments(int docno)
        {
            return GetEquipmentTranRepository().GetManifestLoadedEquipments(docno);
        }
    }
}
