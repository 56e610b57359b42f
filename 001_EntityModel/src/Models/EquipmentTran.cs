/*
 * Records equipment moved under a FleetNo and manifest number from a loading depot to an unloading
 * depot. It holds a status, and the quantity, time and user at each end.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace EntityModel.Models;

public partial class EquipmentTran
{
    public int Id { get; set; }

    public string? FleetNo { get; set; }

    public int? ManDocNo { get; set; }

    public string? LoadingDepotCode { get; set; }

    public string? UnloadingDepotCode { get; set; }

    public int? Status { get; set; }

    /// <summary>
    /// EquipmentCode is a string here, though Equipment.Code and DepotEquipment.EquipmentCode are
    /// ints, so matching them needs a conversion.
    /// </summary>
    public string? EquipmentCode { get; set; }

    public int? QuantityLoaded { get; set; }

    public NodaTime.LocalDateTime? DateTimeLoaded { get; set; }

    public string? LoadedByUser { get; set; }

    public int? QuantityUnloaded { get; set; }

    public NodaTime.LocalDateTime? DateTimeUnloaded { get; set; }

    public string? UnloadedByUser { get; set; }

    [NotMapped]
    public string? DateTimeLoadedStr { get; set; }

    [NotMapped]
    public string? DateTimeUnloadedStr { get; set; }
}
