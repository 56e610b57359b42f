/*
 * Adds plain nullable properties to ListHelper, and nothing here validates them or links them to
 * each other.
 */
namespace DAOTeir.ListHelpers
{
    public class DealAttachmentListHelper : ListHelper
    {
        public long? recNo { get; set; }

        public long? dealRecNo { get; set; }

        public string fileName { get; set; }

        public string quickSearch { get; set; }
    }
}
