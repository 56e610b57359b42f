namespace EntityModel.Models
{
    /// <summary>
    /// An add-on (admin) fee code, keyed by AdmfCode, with its GL and department codes.
    /// </summary>
    public partial class Oxcadmfee
    {
        public string AdmfCode { get; set; }
        public string GlCode { get; set; }
        public string DeptCode { get; set; }
        public string Description { get; set; }
        public string Comments { get; set; }
    }
}
