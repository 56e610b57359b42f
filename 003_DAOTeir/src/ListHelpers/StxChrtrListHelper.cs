namespace DAOTeir.ListHelpers
{
    /// <summary>
    /// 会计科目表 ListHelper
    /// </summary>
    public class StxChrtrListHelper : ListHelper
    {
        /// <summary>
        /// 账户号
        /// </summary>
        public string AcctNo { get; set; }

        /// <summary>
        /// 账户类型
        /// </summary>
        public string AcctType { get; set; }

        /// <summary>
        /// 账户描述
        /// </summary>
        public string AcctDesc { get; set; }

        /// <summary>
        /// 会计科目类别
        /// </summary>
        public string AcctCat { get; set; }

        /// <summary>
        /// 处理顺序
        /// </summary>
        public string ProcessingSeq { get; set; }

        /// <summary>
        /// 是否贷方增加
        /// </summary>
        public string IncrWithCrdt { get; set; }

        /// <summary>
        /// 小计组
        /// </summary>
        public string SubtotalGroup { get; set; }


    }
}
