/*
 * Holds one record of string codes, nullable short day counts (whole numbers from -32768 to 32767)
 * and a nullable decimal DiscPct. Nothing here computes a due date from them.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using NetTopologySuite.Geometries;

namespace EntityModel.Models
{
    public class Strtermr
    {
        public string TermsCode { get; set; }
        public string TermsDesc { get; set; }
        public short? DueDays { get; set; }
        public short? DiscDays { get; set; }
        public decimal? DiscPct { get; set; }
        public string TermsType { get; set; }
        public short? FixDueDay { get; set; }
        public short? CutOffDay { get; set; }

    }
}
