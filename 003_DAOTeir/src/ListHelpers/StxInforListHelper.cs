/*
 * Adds six settable fields to ListHelper; all are strings except SrcNumDesc, a nullable decimal.
 */
namespace DAOTeir.ListHelpers
{
    public class StxInforListHelper : ListHelper
    {
        public string SrcType { get; set; }
        public string SrcKey { get; set; }
        public string SrcDesc { get; set; }
        public decimal? SrcNumDesc { get; set; }
        public string SrcCharDesc { get; set; }
        public string SrcAcctNo { get; set; }
    }
}
