/*
 * Holds a pair of codes with an optional float percentage, an optional date range and a string
 * flag.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using NetTopologySuite.Geometries;

namespace EntityModel.Models
{
    public class Oxrflpce
    {
        /// <summary>
        /// There is no parameterless constructor, so callers must supply both codes; FlPct, the
        /// dates and UseFuelLevy stay null until set.
        /// </summary>
        public Oxrflpce(string CustCode, string FlCode)
        {
            this.CustCode = CustCode;
            this.FlCode = FlCode;
        }

        public string CustCode { get; set; }
        public string FlCode { get; set; }
        public float? FlPct { get; set; }
        public NodaTime.LocalDate? StartDate { get; set; }
        public NodaTime.LocalDate? EndDate { get; set; }
        public string UseFuelLevy { get; set; }


    }
}
