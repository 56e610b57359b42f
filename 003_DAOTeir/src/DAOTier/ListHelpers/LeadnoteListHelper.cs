using DAOTeir.ListHelpers;

namespace DAOTier.ListHelpers
{
    /// <summary>
    /// Lead note criteria; a recNo of 0 means no single-note filter.
    /// </summary>
    public class LeadnoteListHelper : ListHelper
    {
        public long recNo { get; set; }

        public long LeadRecNo { get; set; }

        public string orderBy { get; set; }
    }
}
