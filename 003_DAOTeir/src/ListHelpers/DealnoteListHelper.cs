/*
 * Adds optional properties to ListHelper, all nullable, and the class holds no logic.
 */
namespace DAOTeir.ListHelpers
{
    public class DealnoteListHelper : ListHelper
	{

        public long? recNo { get; set; }

        public long? dealRecNo { get; set; }

        public string tilte { get; set; }

        public string quickSearch { get; set; }
    }
}
