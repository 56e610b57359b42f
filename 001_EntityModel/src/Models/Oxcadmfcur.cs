namespace EntityModel.Models
{
    /// <summary>
    /// The add-on fee code a customer is charged, keyed by CustCode: one row per customer.
    /// </summary>
    public partial class Oxcadmfcur
    {
        /// <summary>
        /// The only constructor, so any code that creates this type must supply both fields.
        /// </summary>
        public Oxcadmfcur(string CustCode, string AdmfCode)
        {
            this.CustCode = CustCode;
            this.AdmfCode = AdmfCode;
        }

        public string CustCode { get; set; }
        public string AdmfCode { get; set; }
    }
}
