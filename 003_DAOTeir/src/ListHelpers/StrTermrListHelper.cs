namespace DAOTeir.ListHelpers
{
    /// <summary>
    /// 条款ListHelper
    /// </summary>
    public class StrTermrListHelper : ListHelper
    {
        /// <summary>
        /// 条款代码
        /// </summary>
        public string TermsCode { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string TermsDesc { get; set; }

        /// <summary>
        /// 到期日
        /// </summary>
        public int? DueDays { get; set; }

        /// <summary>
        /// 折扣日
        /// </summary>
        public int? DiscDays { get; set; }

        /// <summary>
        /// 折扣率
        /// </summary>
        public decimal? DiscPct { get; set; }

        /// <summary>
        /// 条款日类型
        /// </summary>
        public string TermsType { get; set; }

        /// <summary>
        /// 固定的日子
        /// </summary>
        public int? FixDueDay { get; set; }

        /// <summary>
        /// 截止日期
        /// </summary>
        public int? CutOffDay { get; set; }


    }
}
