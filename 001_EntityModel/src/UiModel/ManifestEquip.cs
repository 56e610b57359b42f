/*
 * Flat record for one piece of equipment on a manifest, with loading and unloading depots,
 * quantities, users and times; the times are strings, so no date format is enforced.
 */
namespace EntityModel.UiModel
{
    public class ManifestEquip
    {
        public int Id { get; set; }

        public string FleetNo { get; set; }

        public int? ManDocNo { get; set; }

        public string LoadingDepotCode { get; set; }

        public string UnloadingDepotCode { get; set; }

        public int? Status { get; set; }

        public string EquipmentCode { get; set; }

        public string EquipmentName { get; set; }

        public decimal? EquipmentWeight { get; set; }

        /// <summary>
        /// A plain int defaulting to 0, while QuantityUnloaded is int? and stays null until set.
        /// </summary>
        public int QuantityLoaded { get; set; }

        public string DateTimeLoadedStr { get; set; }

        public string LoadedByUser { get; set; }

        public int? QuantityUnloaded { get; set; }

        public string DateTimeUnloadedStr { get; set; }

        public string UnloadedByUser { get; set; }
    }
}
