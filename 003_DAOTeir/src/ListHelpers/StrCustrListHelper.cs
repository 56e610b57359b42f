using Microsoft.VisualBasic;

namespace DAOTeir.ListHelpers
{
    /// <summary>
    /// 客户基本信息ListHelper
    /// </summary>
    public class StrCustrListHelper : ListHelper
    {
        /// <summary>
        /// UserID
        /// </summary>
        public string userId { get; set; }

        /// <summary>
        /// 是否为客户经理
        /// </summary>
        public bool isAccountManager { get; set; }

        /// <summary>
        /// 是否为垂直市场经理
        /// </summary>
        public bool isVerticalManager { get; set; }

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
