/*
 * Extends ListHelper's paging and sorting with one FlCode filter field.
 */
namespace DAOTeir.ListHelpers
{
    public class OxrFlmcrListHelper : ListHelper
    {
        public string FlCode { get; set; }


    }
}
