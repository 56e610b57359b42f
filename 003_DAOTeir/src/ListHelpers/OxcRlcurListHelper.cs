/*
 * Adds customer and risk code filter fields to ListHelper's paging and sorting state; both dates
 * stay unparsed strings.
 */
namespace DAOTeir.ListHelpers
{
    public class OxcRlcurListHelper : ListHelper
    {
        public string CustCode { get; set; }

        public string RiskCode { get; set; }

        public string StartDate { get; set; }

        public string EndDate { get; set; }

        public string UseRiskLevy { get; set; }

        public string RiskCode2 { get; set; }


    }
}
