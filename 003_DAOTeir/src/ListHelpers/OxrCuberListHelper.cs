/*
 * Adds CustCode and a nullable Cube filter to ListHelper's paging.
 */
namespace DAOTeir.ListHelpers
{
    public class OxrCuberListHelper : ListHelper
    {
        public string CustCode { get; set; }

        public double? Cube { get; set; }


    }
}
