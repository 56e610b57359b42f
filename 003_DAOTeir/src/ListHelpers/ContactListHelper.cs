/*
 * Holds the optional filters for a contact list query on top of ListHelper; every property is
 * nullable, so any of them can be left unset.
 */
namespace DAOTeir.ListHelpers
{
    public class ContactListHelper : ListHelper
    {
        public long? recNo { get; set; }
        public string? name { get; set; }
        public long? manufacturerRecNo { get; set; }
        public string? statusIn { get; set; }
        public string? status { get; set; }
        public string? quickSearch { get; set; }
        public string? custCode { get; set; }
    }
}
