/*
 * Holds seven string columns with no logic. ProcessingSeq is text, so string sorting puts "10"
 * before "9" unless the values share a width.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using NetTopologySuite.Geometries;

namespace EntityModel.Models
{
    public class Stxchrtr
    {
        public string AcctNo { get; set; }
        public string AcctType { get; set; }
        public string AcctDesc { get; set; }
        public string AcctCat { get; set; }
        public string ProcessingSeq { get; set; }
        public string IncrWithCrdt { get; set; }
        public string SubtotalGroup { get; set; }
    }
}
