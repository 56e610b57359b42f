/*
 * Holds one record of string codes, contact details and flags, plus an optional Dob date and three
 * optional speed-alert integers.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using NetTopologySuite.Geometries;

namespace EntityModel.Models
{
    public class Oxvdrivr
    {
        public string DriverCode { get; set; }
        public string DriverName { get; set; }
        public string Status { get; set; }
        public string HoldFlag { get; set; }
        public string PayrollCode { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string Phone { get; set; }
        public string Mobile { get; set; }
        public string Company { get; set; }
        public string BulkDg { get; set; }
        public string Email { get; set; }
        public string Depot { get; set; }
        /// <summary>
        /// Dob is a NodaTime LocalDate, a calendar date with no time or zone, so comparing it with
        /// another LocalDate needs no time-zone handling.
        /// </summary>
        public NodaTime.LocalDate? Dob { get; set; }
        public string EmergencyPhone { get; set; }
        /// <summary>
        /// The three MaxSpeedAlert values are independent nullable ints; null means no value was
        /// set, which differs from 0.
        /// </summary>
        public int? MaxSpeedAlertToDriver { get; set; }
        public int? MaxSpeedAlertToDespatch { get; set; }
        public int? MaxSpeedAlertToDespatchDuration { get; set; }

    }
}
