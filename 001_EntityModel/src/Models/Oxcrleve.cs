/*
 * Holds five string columns with no logic; none is required or validated, so a default-constructed
 * instance has all five null.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using NetTopologySuite.Geometries;

namespace EntityModel.Models
{
    public class Oxcrleve
    {
        public string RiskCode { get; set; }
        public string GlCode { get; set; }
        public string DeptCode { get; set; }
        public string Description { get; set; }
        public string Comments { get; set; }
    }
}
