namespace DAOTeir.ListHelpers
{
    /// <summary>
    /// Depot管理 ListHelper
    /// </summary>
    public class OxvdeporeListHelper : ListHelper
    {
        /// <summary>
        /// Depot代码
        /// </summary>
        public string DepotCode { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 部门
        /// </summary>
        public string Department { get; set; }

        /// <summary>
        /// GL代码
        /// </summary>
        public string GlCode { get; set; }

        /// <summary>
        /// 街道地址
        /// </summary>
        public string Street { get; set; }

        /// <summary>
        /// 郊区代码
        /// </summary>
        public string SuburbCode { get; set; }

        /// <summary>
        /// 州
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// 邮政编码
        /// </summary>
        public string Postcode { get; set; }

        /// <summary>
        /// 国家
        /// </summary>
        public string Country { get; set; }

        /// <summary>
        /// E-mail
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// 联系人
        /// </summary>
        public string ContactName { get; set; }

        /// <summary>
        /// 联系电话
        /// </summary>
        public string ContactPhone { get; set; }
    }
}
