using BusinessTeir.Framework.Utils;
using EntityModel.Models;

namespace BusinessTeir.BusinessObjects
{
    /// <summary>
    /// Passes depot equipment stock operations straight to the data layer.
    /// </summary>
    public class DepotEquipmentManager : RootManager
    {
        ///////////////////////CONSTRUCTOR/////////////////////////////////
        public DepotEquipmentManager(SignedInUserPrivilege signedInUserPrivilege)
        {
            this._signedInUserPrivilege = signedInUserPrivilege;
        }
        /// <summary>
        /// Remove depot equipment number after link conversion
        /// </summary>
        /// <param name="depotEquipment"></param>
        public void SubtractDepotEquipments(DepotEquipment depotEquipment)
        {
            this.GetDepotEquipmentRepository().SubtractDepotEquipments(depotEquipment);
        }


        /// <summary>
        /// Adds equipment in bulk for the given entry; the repository decides how many are added.
        /// </summary>
        public void BulkAddDepotEquipments(DepotEquipment depotEquipment)
        {
            this.GetDepotEquipmentRepository().BulkAddDepotEquipments(depotEquipment);
        }
        /// <summary>
        /// Add depot equipment number 
        /// </summary>
        /// <param name="depotEquipment"></param>
        public void AddDepotEquipments(DepotEquipment depotEquipment)
        {
            this.GetDepotEquipmentRepository().AddDepotEquipments(depotEquipment);
        }

        /// <summary>
        /// Add reord in depot stock system table
        /// </summary>
        /// <param name="depotEquipment"></param>
        public void AddEntry(DepotEquipment depotEquipment)
        {
            this.GetDepotEquipmentRepository().AddEntry(depotEquipment);
        }
        /// <summary>
        /// List all the depot which the equipment number &lt; threshold
        /// </summary>
        /// <param name="depot"></param>
        /// <returns></returns>
        public List<DepotEquipment> GetEquipments(string depot)
        {
            return this.GetDepotEquipmentRepository().GetEquipments(depot);
        }
    }
}
