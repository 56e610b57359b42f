/*
 * Stores one record with a non-nullable DocNo, string codes, nullable NodaTime dates and two
 * nullable ints, and does nothing with them beyond get and set.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using NetTopologySuite.Geometries;

namespace EntityModel.Models
{
    public class Oxcroute
    {
        public int DocNo { get; set; }

        public string RouteCode { get; set; }

        /// <summary>
        /// FromDate and ExpDate are independent nullable LocalDate values with no time zone;
        /// nothing here rejects an ExpDate earlier than FromDate.
        /// </summary>
        public NodaTime.LocalDate? FromDate { get; set; }

        public NodaTime.LocalDate? ExpDate { get; set; }

        public string OriginTown { get; set; }

        public string DestinTown { get; set; }

        public string Description { get; set; }

        public string RevenueDepot { get; set; }

        /// <summary>
        /// DaysOfWeek is a plain nullable int, and this class does not define how its value is
        /// encoded.
        /// </summary>
        public int? DaysOfWeek { get; set; }

        public string AutoManAlloc { get; set; }

        public string CustCode { get; set; }

        public string LocalRoute { get; set; }

        public string DefaultRoute { get; set; }

        public string AutoManGen { get; set; }

        public string SubCode { get; set; }

        public string FleetNo { get; set; }

        public int? CarrierId { get; set; }

        public string ManifestType { get; set; }
    }
}
