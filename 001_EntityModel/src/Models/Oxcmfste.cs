/*
 * Holds one record as plain get/set properties with no behaviour, plus a nested set of string
 * constants. Amounts are nullable decimals, TotalWeight is a nullable float, and KmTrav, MiscCost,
 * StdCost and KmHr are nullable doubles. Arithmetic that mixes these types needs explicit casts:
 * Revenue + (decimal?)MiscCost compiles, but Revenue + MiscCost does not. Dates are NodaTime
 * LocalDate values with no time zone. The times that go with them (DepartTime, EtaTime,
 * UpdateTime) are unparsed strings.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using NetTopologySuite.Geometries;

namespace EntityModel.Models
{
    public class Oxcmfste
    {
        /// <summary>
        /// The four values are compile-time constants, so assemblies that reference them embed the
        /// literal text and must be rebuilt if a value changes. Comparing with == is ordinal and
        /// case-sensitive, so "pickup" does not equal PICKUP.
        /// </summary>
        public static class TYPE
        {
            public const string ACCEPT = "Accept";
            public const string PICKUP = "Pickup";
            public const string DELIVERY = "Delivery";
            public const string REJECT = "Reject";
        }
        /// <summary>
        /// DocNo and ManDate are the only value-type properties here that are not nullable, so an
        /// unset instance holds 0 and default(LocalDate) rather than null.
        /// </summary>
        public int DocNo { get; set; }
        public NodaTime.LocalDate ManDate { get; set; }
        public string FromLoc { get; set; }
        public string ToLoc { get; set; }
        public decimal? Revenue { get; set; }
        public decimal? Payment { get; set; }
        public string SubCode { get; set; }
        public string RegNo { get; set; }
        public string ManNo { get; set; }
        public string UpdateId { get; set; }
        public NodaTime.LocalDate? UpdateDate { get; set; }
        public string FromZone { get; set; }
        public string ToZone { get; set; }
        public string FromType { get; set; }
        public string ToType { get; set; }
        public float? TotalWeight { get; set; }
        public string Posted { get; set; }
        public string FullLoad { get; set; }
        public string HalfLoad { get; set; }
        public int? PalletQty { get; set; }
        public string Ud1 { get; set; }
        public string Ud2 { get; set; }
        public int? Ud3 { get; set; }
        public decimal? FuelDeduct { get; set; }
        public string FuelDesc { get; set; }
        public decimal? InsDeduct { get; set; }
        public string InsDesc { get; set; }
        public decimal? OtherDeduct { get; set; }
        public string OtherDesc { get; set; }
        public string Driver { get; set; }
        public string MobPh { get; set; }
        public string VehClass { get; set; }
        public string FleetNo { get; set; }
        public decimal? PmtAdj { get; set; }
        public string Complete { get; set; }
        public string TripNo { get; set; }
        public string RelNo { get; set; }
        public double? MiscCost { get; set; }
        public string ManualCharge { get; set; }
        public double? KmTrav { get; set; }
        public double? StdCost { get; set; }
        public string DepartTime { get; set; }
        public NodaTime.LocalDate? DepartDate { get; set; }
        public string HourCharge { get; set; }
        public double? KmHr { get; set; }
        public string BulkDg { get; set; }
        public NodaTime.LocalDate? EtaDate { get; set; }
        public string EtaTime { get; set; }
        public string RecurCat { get; set; }
        public string RcrRef { get; set; }
        public string VendCode { get; set; }
        public string Hours { get; set; }
        public string UsePercent { get; set; }
        public string DocStatus { get; set; }
        public int? StageNum { get; set; }
        public string UpdateTime { get; set; }
        public string ManifestRef { get; set; }
        /// <summary>
        /// Carrierid and CarrierId1 are separate properties; nothing in this class keeps them
        /// equal.
        /// </summary>
        public int? Carrierid { get; set; }
        public int? CarrierId1 { get; set; }
        public string FromDepot { get; set; }
        public string ToDepot { get; set; }
        public NodaTime.LocalDate? WeeklyInv { get; set; }
        public int? RouteDocNo { get; set; }
        public string ManualChargePerCon { get; set; }
        public string ManualChargeApportionType { get; set; }
        public string ManifestType { get; set; }
        public string Trailer1 { get; set; }
        public string Trailer2 { get; set; }
        public string Trailer3 { get; set; }
        public int? LoadingStatus { get; set; }
        public int? UnloadingStatus { get; set; }
    }
}
