/*
 * Holds one record of identifiers, descriptions, codes and numeric readings as plain properties
 * with no behaviour. Identifier-like values such as Rego, Yom, ChassisNo, VinNo and EngineNo are
 * strings, so they are compared as text and never validated. Odometer and TotalKm are nullable
 * ints, while Gvm, Gcm, Tare and Chronometer are nullable decimals.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using NetTopologySuite.Geometries;

namespace EntityModel.Models
{
    public class Oxvveche
    {
        public string FleetNo { get; set; }
        public string Rego { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public string Yom { get; set; }
        public string ChassisNo { get; set; }
        public string VinNo { get; set; }
        public decimal? Gvm { get; set; }
        public decimal? Gcm { get; set; }
        public string VehClass { get; set; }
        public string Desc1 { get; set; }
        public string Desc2 { get; set; }
        public string Desc3 { get; set; }
        public string Department { get; set; }
        public string Depot { get; set; }
        public string KeyNo { get; set; }
        public int? Odometer { get; set; }
        public string CustCode { get; set; }
        public string StatusCode { get; set; }
        public string EngineNo { get; set; }
        public int? TotalKm { get; set; }
        public decimal? Tare { get; set; }
        public string Claim { get; set; }
        public string SubCode { get; set; }
        public decimal? StdCost { get; set; }
        public string BulkDg { get; set; }
        public string ApplyFuelLevy { get; set; }
        public string DieselRebate { get; set; }
        public string GlCode { get; set; }
        public int? Pallets { get; set; }
        public int? TotalTime { get; set; }
        public decimal? Chronometer { get; set; }
        public string Timezone { get; set; }
        public string MainSerialNo { get; set; }
        /// <summary>
        /// MainJoinDate/MainLeftDate and MassJoinDate/MassLeftDate form two independent optional
        /// date ranges, each next to its own serial number string. Nothing here checks that a left
        /// date follows its join date.
        /// </summary>
        public NodaTime.LocalDate? MainJoinDate { get; set; }
        public NodaTime.LocalDate? MainLeftDate { get; set; }
        public string MassSerialNo { get; set; }
        public NodaTime.LocalDate? MassJoinDate { get; set; }
        public NodaTime.LocalDate? MassLeftDate { get; set; }
        public string MassType { get; set; }
        /// <summary>
        /// MaxDeltaKm and MaxDeltaHr are nullable ints, so they hold whole numbers only and a limit
        /// such as 2.5 cannot be stored.
        /// </summary>
        public int? MaxDeltaKm { get; set; }
        public int? MaxDeltaHr { get; set; }
        public string WorkDesc { get; set; }
    }
}
