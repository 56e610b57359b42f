namespace DAOTeir.ListHelpers
{
    /// <summary>
    /// 发票ListHelper
    /// </summary>
    public class StrInvceListHelper : ListHelper
    {
        /// <summary>
        /// 客户代码
        /// </summary>
        public string custCode { get; set; }

        /// <summary>
        /// 快速查询值
        /// </summary>
        public string quickSearch { get; set; }

    }
}
