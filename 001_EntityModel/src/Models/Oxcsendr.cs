/*
 * Holds one record as plain properties. Id is the only value-type member that is not nullable, so
 * it defaults to 0 on a new instance. PalBal and RateId, like the strings, may be null.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using NetTopologySuite.Geometries;

namespace EntityModel.Models
{
    public class Oxcsendr
    {
        public string BusName { get; set; }

        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string Address3 { get; set; }

        public string Telephone { get; set; }

        public string Fax { get; set; }

        /// <summary>
        /// PalBal is a nullable short, so it can hold only whole numbers from -32768 to 32767.
        /// </summary>
        public short? PalBal { get; set; }

        public string Contact { get; set; }

        public string PalletCode { get; set; }

        public string CustCode { get; set; }

        public string ShipToCode { get; set; }

        public string LocCode { get; set; }

        public string LocType { get; set; }

        public string SpecialInstr { get; set; }

        /// <summary>
        /// CloseTime, OpenTime and the time-window pair are plain strings, so any format check or
        /// time ordering is left to the code that reads them.
        /// </summary>
        public string CloseTime { get; set; }

        public string Mobile { get; set; }

        public string Email { get; set; }

        public string OpenTime { get; set; }

        public string ChepAcct { get; set; }

        public string LoscamAcct { get; set; }

        public string PostCode { get; set; }

        public string State { get; set; }

        public string Country { get; set; }

        public int? RateId { get; set; }

        public int Id { get; set; }

        public string TimeWindowStart { get; set; }

        public string TimeWindowFinish { get; set; }

        public string Label { get; set; }
    }
}
