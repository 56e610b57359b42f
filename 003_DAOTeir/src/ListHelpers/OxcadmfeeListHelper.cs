namespace DAOTeir.ListHelpers
{
    /// <summary>
    /// add on fee代码ListHelper
    /// </summary>
    public class OxcadmfeeListHelper : ListHelper
    {
        /// <summary>
        /// add on fee代码
        /// </summary>
        public string AdmfCode { get; set; }

        /// <summary>
        /// GL代码
        /// </summary>
        public string GlCode { get; set; }

        /// <summary>
        /// 部门代码
        /// </summary>
        public string DeptCode { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Comments { get; set; }


    }
}
