using NodaTime;

namespace EntityModel.Models
{
    /// <summary>
    /// A vehicle's latest GPS status, keyed by Fleetno: one row per vehicle; Gpsid is the
    /// Vehicletracking row it was taken from.
    /// </summary>
    public partial class Vehiclestatus
    {
        public string Fleetno { get; set; }
        public int? Gpsid { get; set; }
        public string Userid { get; set; }
        public decimal? Latitude { get; set; }
        public decimal? Longtitude { get; set; }
        public string Content { get; set; }
        public string Comment { get; set; }
        public LocalDateTime? Pdatime { get; set; }
        public LocalDateTime? Servertime { get; set; }
    }
}
