/*
 * Holds one record of twelve string properties, address and contact details among them, with no
 * validation, so any of them can be null or empty.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using NetTopologySuite.Geometries;

namespace EntityModel.Models
{
    public class Oxvdepor
    {
        public string DepotCode { get; set; }
        public string Description { get; set; }
        public string Department { get; set; }
        public string GlCode { get; set; }
        public string Street { get; set; }
        public string SuburbCode { get; set; }
        public string State { get; set; }
        /// <summary>
        /// Postcode is kept as a string, so leading zeros survive and no numeric range applies.
        /// </summary>
        public string Postcode { get; set; }
        public string Country { get; set; }
        public string Email { get; set; }
        public string ContactName { get; set; }
        public string ContactPhone { get; set; }
    }
}
