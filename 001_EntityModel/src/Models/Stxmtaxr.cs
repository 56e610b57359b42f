namespace EntityModel.Models
{
    /// <summary>
    /// A tax code, keyed by MtaxCode.
    /// </summary>
    public partial class Stxmtaxr
    {
        public string MtaxCode { get; set; }
    }
}
