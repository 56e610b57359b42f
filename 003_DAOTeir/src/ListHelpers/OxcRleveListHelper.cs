namespace DAOTeir.ListHelpers
{
    /// <summary>
    /// Risk code ListHelper
    /// </summary>
    public class OxcRleveListHelper : ListHelper
    {
        /// <summary>
        /// Risk Code
        /// </summary>
        public string RiskCode { get; set; }

        /// <summary>
        /// GL代码
        /// </summary>
        public string GlCode { get; set; }

        /// <summary>
        /// Department Code
        /// </summary>
        public string DeptCode { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Comments
        /// </summary>
        public string Comments { get; set; }


    }
}
