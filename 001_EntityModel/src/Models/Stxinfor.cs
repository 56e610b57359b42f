/*
 * Holds six columns for one record. SrcNumDesc is a nullable decimal, and every other value,
 * SrcCharDesc included, is a string.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using NetTopologySuite.Geometries;

namespace EntityModel.Models
{
    public class Stxinfor
    {
        public string SrcType { get; set; }
        public string SrcKey { get; set; }
        public string SrcDesc { get; set; }
        public decimal? SrcNumDesc { get; set; }
        public string SrcCharDesc { get; set; }
        public string SrcAcctNo { get; set; }
    }
}
