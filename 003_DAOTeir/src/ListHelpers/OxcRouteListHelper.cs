namespace DAOTeir.ListHelpers
{
    /// <summary>
    /// Manifest Route代码ListHelper
    /// </summary>
    public class OxcRouteListHelper : ListHelper
    {
        /// <summary>
        /// Route No
        /// </summary>
        public int? DocNo { get; set; }

        /// <summary>
        /// Route Code
        /// </summary>
        public string RouteCode { get; set; }

        /// <summary>
        /// 起始日期
        /// </summary>
        public string FromDate { get; set; }

        /// <summary>
        /// 截止日期
        /// </summary>
        public string ExpDate { get; set; }

        /// <summary>
        /// 源地
        /// </summary>
        public string OriginTown { get; set; }

        /// <summary>
        /// 目的地
        /// </summary>
        public string DestinTown { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 收入来源
        /// </summary>
        public string RevenueDepot { get; set; }

        /// <summary>
        /// 星期几
        /// </summary>
        public int? DaysOfWeek { get; set; }

        /// <summary>
        /// 客户代码
        /// </summary>
        public string CustCode { get; set; }

        /// <summary>
        /// 国际O-D(Y/N)
        /// </summary>
        public string LocalRoute { get; set; }

        /// <summary>
        /// 默认路线(Y/N)
        /// </summary>
        public string DefaultRoute { get; set; }

        /// <summary>
        /// 自动生成需求(Y/N)
        /// </summary>
        public string AutoManGen { get; set; }

        /// <summary>
        /// 自动分配司机(Y/N)
        /// </summary>
        public string AutoManAlloc { get; set; }

        /// <summary>
        /// Carrier Id
        /// </summary>
        public int? CarrierId { get; set; }

        /// <summary>
        /// Sub Code
        /// </summary>
        public string SubCode { get; set; }

        /// <summary>
        /// 车号
        /// </summary>
        public string FleetNo { get; set; }

    }
}
