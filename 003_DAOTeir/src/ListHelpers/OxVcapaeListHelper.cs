namespace DAOTeir.ListHelpers
{
    /// <summary>
    /// 车辆能力 ListHelper
    /// </summary>
    public class OxVcapaeListHelper : ListHelper
    {
        /// <summary>
        /// 车辆类型代码
        /// </summary>
        public string VehClass { get; set; }

        /// <summary>
        /// 最高承重
        /// </summary>
        public int? MaxWeight { get; set; }

        /// <summary>
        /// 最大pallet数量
        /// </summary>
        public int? MaxPallets { get; set; }

        /// <summary>
        /// 最大容积
        /// </summary>
        public decimal? MaxVolume { get; set; }

        /// <summary>
        /// 最大零担
        /// </summary>
        public int? MaxItems { get; set; }

        /// <summary>
        /// 最大高度
        /// </summary>
        public decimal? MaxHeight { get; set; }

        /// <summary>
        /// 最大宽度
        /// </summary>
        public decimal? MaxWidth { get; set; }

        /// <summary>
        /// 最大长度
        /// </summary>
        public decimal? MaxLength { get; set; }

        /// <summary>
        /// Unlike the outer Max dimensions above it, this height has no description; it is decimal
        /// and nullable like them, so null means no filter on it.
        /// </summary>
        public decimal? IntHeight { get; set; }

        /// <summary>
        /// 侧帘
        /// </summary>
        public string Tailgate { get; set; }

        /// <summary>
        /// 侧帘承重
        /// </summary>
        public decimal? TailCapcity { get; set; }

        /// <summary>
        /// 是否有吊机
        /// </summary>
        public string Crane { get; set; }

        /// <summary>
        /// 吊机承重
        /// </summary>
        public decimal? CraneCapacity { get; set; }

        /// <summary>
        /// 车号
        /// </summary>
        public string FleetNo { get; set; }
    }
}
