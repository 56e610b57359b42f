/*
 * Carries one record of string codes and an optional date range, with no check that StartDate
 * comes before EndDate.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using NetTopologySuite.Geometries;

namespace EntityModel.Models
{
    public class Oxcrlcur
    {
        public Oxcrlcur() { }
        /// <summary>
        /// Sets only the three codes; new Oxcrlcur(c, r, u) leaves StartDate, EndDate and RiskCode2
        /// null.
        /// </summary>
        public Oxcrlcur(string CustCode, string RiskCode, string UseRiskLevy)
        {
            this.CustCode = CustCode;
            this.RiskCode = RiskCode;
            this.UseRiskLevy = UseRiskLevy;
        }
        public string CustCode { get; set; }
        public string RiskCode { get; set; }
        public NodaTime.LocalDate? StartDate { get; set; }
        public NodaTime.LocalDate? EndDate { get; set; }
        public string UseRiskLevy { get; set; }
        public string RiskCode2 { get; set; }
    }
}
