/*
 * Holds three string values per record with no behaviour or validation, so any of them may be
 * null.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using NetTopologySuite.Geometries;

namespace EntityModel.Models
{
    public class Oxcpostr
    {
        public string PostCode { get; set; }
        public string PostCodeName { get; set; }
        public string TownCode { get; set; }
    }
}
