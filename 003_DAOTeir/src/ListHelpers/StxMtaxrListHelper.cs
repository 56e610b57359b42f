namespace DAOTeir.ListHelpers
{
    /// <summary>
    /// Adds one settable string, MtaxCode, to ListHelper.
    /// </summary>
    public class StxMtaxrListHelper : ListHelper
    {
        public string MtaxCode { get; set; }
    }
}
