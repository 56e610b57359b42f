/*
 * Stores one record that mixes codes, many string flags, two nullable decimal amounts and an
 * optional date range, with no behaviour or validation.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using NetTopologySuite.Geometries;

namespace EntityModel.Models
{
    public class Oxcuserr
    {
        public int DocNo { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        public string SalesGl { get; set; }

        public string SalesDept { get; set; }

        public string TaxCode { get; set; }

        public string PaySubby { get; set; }

        public string CustCode { get; set; }

        /// <summary>
        /// Amount and BasicCharge are separate nullable decimals; neither is derived from the other
        /// here, and null is distinct from 0.
        /// </summary>
        public decimal? Amount { get; set; }

        public string ItmsToTotal { get; set; }

        public string CustSelectable { get; set; }

        public string FuelLevy { get; set; }

        /// <summary>
        /// FromDate and ExpDate are nullable LocalDate values with no time zone, and nothing here
        /// checks their order.
        /// </summary>
        public NodaTime.LocalDate? FromDate { get; set; }

        public NodaTime.LocalDate? ExpDate { get; set; }

        public string JobType { get; set; }

        public string ServiceType { get; set; }

        public string Wip { get; set; }

        public string Units { get; set; }

        public decimal? BasicCharge { get; set; }

        public string Chargeable { get; set; }

        public string Comments { get; set; }

        public string Description2 { get; set; }

        public string CustClass { get; set; }

        /// <summary>
        /// The AutoApply and CustSelectable flags are strings rather than bools, so == comparisons
        /// are exact and case-sensitive, and null is a third possible value.
        /// </summary>
        public string AutoApplyService { get; set; }

        public string AutoApplyCharge { get; set; }

        public string DefaultQty { get; set; }

        public string AutoApplyChargeIfServiceAdded { get; set; }

        public string AutoApplyForDg { get; set; }
    }
}
