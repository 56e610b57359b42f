/*
 * Holds one record of codes, flags and numeric settings as get/set properties with no logic.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using NetTopologySuite.Geometries;

namespace EntityModel.Models
{
    public class Oxcsertr
    {
        public string ServiceType { get; set; }
        public string Description { get; set; }
        public decimal? CubeConv { get; set; }
        public string GlAcct { get; set; }
        public string JobType { get; set; }
        public string ChargeBy { get; set; }
        public string FrClassReq { get; set; }
        public float? FlPct { get; set; }
        public string FlCode { get; set; }
        public int? AvailDaysOfWeek { get; set; }
        /// <summary>
        /// BusinessHoursStart and BusinessHoursEnd are LocalDateTime values, so each carries a date
        /// part as well as a time of day, and comparing them compares both.
        /// </summary>
        public NodaTime.LocalDateTime? BusinessHoursStart { get; set; }
        public NodaTime.LocalDateTime? BusinessHoursEnd { get; set; }
        public string SameDayDelivery { get; set; }
        public int? PickupWindow { get; set; }
        public string ServiceFlag { get; set; }
        public int? DeliveryWindow { get; set; }
        /// <summary>
        /// ValidateFlag is a nullable long, wider than the other numeric members here.
        /// </summary>
        public long? ValidateFlag { get; set; }
        public string NonLegging { get; set; }
    }
}
