namespace DAOTeir.ListHelpers
{
    /// <summary>
    /// 联系人 ListHelper
    /// </summary>
    public class OxcconneListHelper : ListHelper
    {
        /// <summary>
        /// 客户代码
        /// </summary>
        public string CustCode { get; set; }

        /// <summary>
        /// 快速查询值
        /// </summary>
        public string quickSearch { get; set; }

    }
}
