using Microsoft.VisualBasic;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace DAOTeir.ListHelpers
{
    /// <summary>
    /// 列表helper
    /// </summary>
    public class ListHelper
    {
        /// <summary>
        /// Compared by exact, case-sensitive string match in isSortOrderDescending, so a lowercase
        /// "desc" counts as ascending.
        /// </summary>
        public static readonly string ORDERBYFLOW_ASC = "ASC";
        public static readonly string ORDERBYFLOW_DESC = "DESC";

        /// <summary>
        /// 页码
        /// </summary>
        public int page { get; set; }

        /// <summary>
        /// 列表起始
        /// </summary>
        public int start { get; set; }

        /// <summary>
        /// 列表取多少条记录
        /// </summary>
        public int limit { get; set; }

        /// <summary>
        /// 页码
        /// </summary>
        public int pageNumber
        {
            // When page is set it wins outright; otherwise the page comes from startRowNo, e.g.
            // startRowNo 40 with pageSize 20 gives 3.
            get
            {
                if (page != 0)
                {
                    return page;
                }
                else
                {
                    // 如果起始行小于每页数量
                    if (startRowNo < this.pageSize)
                    {
                        return 1;
                    }
                    // 计算起始数目
                    else
                    {
                        // Integer division plus one, so startRowNo 40 and size 20 gives page 3,
                        // and 50 also gives 3.
                        return (startRowNo / this.pageSize) + 1;
                    }
                }
            }
        }

        /// <summary>
        /// 每页行数
        /// </summary>
        public int pageSize
        {
            // A limit of 0 (the int default when the request sends none) falls back to 20 rows;
            // negative limits pass through.
            get
            {
                if (limit != 0)
                {
                    return limit;
                }
                //默认20行
                else
                {
                    return 20;
                }
            }
        }

        /// <summary>
        /// 排序JSON数组
        /// </summary>
        private string sortBuffer { get; set; }

        /// <summary>
        /// 获取或设置排序JSON数组
        /// </summary>
        public string sort
        {
            get
            {
                return sortBuffer;
            }
            // Null or empty input is ignored and leaves the previous sort, orderByParam and
            // orderByFlow untouched.
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // The value must be a JSON array of objects; wrapping it under "Sorts" lets
                    // JObject.Parse read it, and malformed JSON throws. Only the first entry's
                    // property and direction are used, and an empty array fails on the index.
                    dynamic sortObj = JObject.Parse("{Sorts: " + value + "}");
                    orderByParam = sortObj["Sorts"][0]["property"];
                    orderByFlow = sortObj["Sorts"][0]["direction"];
                    sortBuffer = value;
                }
            }
        }

        /// <summary>
        /// 是否降序
        /// </summary>
        public bool isSortOrderDescending
        {
            // A non-empty direction takes precedence over orderByFlow from the sort JSON; only the
            // exact text "DESC" means descending.
            get
            {
                return string.IsNullOrEmpty(direction) ? (string.IsNullOrEmpty(orderByFlow)
                        ? false : orderByFlow.Equals(ORDERBYFLOW_DESC)) : (string.IsNullOrEmpty(direction)
                                ? false : direction.Equals(ORDERBYFLOW_DESC));
            }
        }

        /// <summary>
        /// 升降序
        /// </summary>
        public string direction { get; set; }

        /// <summary>
        /// 排序字段
        /// </summary>
        public string orderByParam { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public string orderByFlow { get; set; }

        /// <summary>
        /// 过滤字符串
        /// </summary>
        public string filter { get; set; }

        /// <summary>
        /// 起始行号
        /// </summary>
        public int startRowNo { get; set; }

        /// <summary>
        /// 查询限制类型
        /// </summary>
        public string restrictionType { get; set; }

        /// <summary>
        /// 查询限制
        /// </summary>
        public List<string> restrictions { get; set; }

    }
}
