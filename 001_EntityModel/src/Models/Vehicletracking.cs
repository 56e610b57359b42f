using NodaTime;

namespace EntityModel.Models
{
    /// <summary>
    /// One GPS fix sent for a vehicle, keyed by Id.
    /// </summary>
    public partial class Vehicletracking
    {
        public int Id { get; set; }
        public string Userid { get; set; }
        public string Fleetno { get; set; }
        public decimal? Latitude { get; set; }
        public decimal? Longtitude { get; set; }
        /// <summary>
        /// Battery level as text.
        /// </summary>
        public string Content { get; set; }
        /// <summary>
        /// The raw GPRMC sentence.
        /// </summary>
        public string Comment { get; set; }
        public LocalDateTime? Pdatime { get; set; }
        public LocalDateTime? Servertime { get; set; }
    }
}
