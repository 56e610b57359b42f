/*
 * Links an equipment id to a manifest document number, with a scanned flag.
 */
namespace EntityModel.UiModel
{
    public class ManifestEquipment
    {
        public int manifestDocNo { get; set; }
        public string equipmentId { get; set; }
        public bool isScanned { get; set; }
        public bool quantity { get; set; }

    }
}
