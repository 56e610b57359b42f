/*
 * Adds CustCode, FlCode, nullable FlPct and UseFuelLevy filter fields to ListHelper's paging
 * state.
 */
namespace DAOTeir.ListHelpers
{
    public class oxrFlpceListHelper : ListHelper
    {
        public string CustCode { get; set; }

        public string FlCode { get; set; }

        public double? FlPct { get; set; }

        public string UseFuelLevy { get; set; }

    }
}
