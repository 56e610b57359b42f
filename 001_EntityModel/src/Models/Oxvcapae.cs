/*
 * Holds capacity limits for one record. Weight, pallet and item limits are nullable ints, while
 * volume and dimensions are nullable decimals, so mixing them in arithmetic converts the int to
 * decimal implicitly.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using NetTopologySuite.Geometries;

namespace EntityModel.Models
{
    public class Oxvcapae
    {
        public string VehClass { get; set; }
        public int? MaxWeight { get; set; }
        public int? MaxPallets { get; set; }
        public decimal? MaxVolume { get; set; }
        public int? MaxItems { get; set; }
        public decimal? MaxHeight { get; set; }
        public decimal? MaxWidth { get; set; }
        public decimal? MaxLength { get; set; }
        public decimal? IntHeight { get; set; }
        /// <summary>
        /// Tailgate and Crane are string flags, each next to its own nullable decimal capacity;
        /// nothing ties a capacity to its flag.
        /// </summary>
        public string Tailgate { get; set; }
        public decimal? TailCapcity { get; set; }
        public string Crane { get; set; }
        public decimal? CraneCapacity { get; set; }
        public string FleetNo { get; set; }
    }
}
