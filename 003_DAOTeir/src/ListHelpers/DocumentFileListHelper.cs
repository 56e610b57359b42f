/*
 * Adds three optional properties to ListHelper, each able to stay null, with no logic here.
 */
namespace DAOTeir.ListHelpers
{
    public class DocumentFileListHelper : ListHelper
    {

        public long? recNo { get; set; }

        public string custCode { get; set; }

        public string quickSearch { get; set; }

    }
}
