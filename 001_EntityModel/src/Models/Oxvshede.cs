/*
 * Holds one record with a non-nullable DocNo, driver and vehicle codes, several date pairs and
 * kilometre counts, all as plain properties with no logic.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using NetTopologySuite.Geometries;

namespace EntityModel.Models
{
    public class Oxvshede
    {
        public int DocNo { get; set; }
        public string DriverCode { get; set; }
        public string AltDriver { get; set; }
        public string Description { get; set; }
        public NodaTime.LocalDate? BookDate { get; set; }
        /// <summary>
        /// Each date pairs with a string time, StartDate with StartTime and EndDate with EndTime,
        /// so building a LocalDateTime from them means parsing the string.
        /// </summary>
        public NodaTime.LocalDate? StartDate { get; set; }
        public NodaTime.LocalDate? EndDate { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public decimal? StdCost { get; set; }
        public string FleetNo { get; set; }
        public string Depot { get; set; }
        public string Department { get; set; }
        public int? TotalKm { get; set; }
        public NodaTime.LocalDate? BStartDate { get; set; }
        public NodaTime.LocalDate? BEndDate { get; set; }
        /// <summary>
        /// StartKm, EndKm and TotalKm are set separately, and nothing here derives TotalKm from the
        /// other two. With StartKm 100 and EndKm 250, TotalKm stays whatever was assigned rather
        /// than becoming 150.
        /// </summary>
        public int? StartKm { get; set; }
        public int? EndKm { get; set; }
        public string PmNo { get; set; }
        public string Closed { get; set; }
        public string Correction { get; set; }
        public string NonLegging { get; set; }
        public string RefNo { get; set; }
    }
}
