/*
 * Flat data for a tracked item: quantities, weight and volume as nullable decimals, a list of
 * barcodes, and dangerous-goods code and class strings; it has no logic.
 */
using System.Collections.Generic;

namespace EntityModel.JsonModels
{
    public class TrackingItem
    {
        public string dgCode { get; set; }
        public string dgClass { get; set; }

        public int? palletQty { get; set; }
        public string itemCode { get; set; }
        /// <summary>
        /// Holds several barcodes for one item, separate from the single scanCode string.
        /// </summary>
        public List<string> barcodeList { get; set; }
        public decimal? weight { get; set; }
        public int prodId { get; set; }
        public string productDgInfo { get; set; }
        public string scanCode { get; set; }
        public decimal? volume { get; set; }
        public decimal? trackQty { get; set; }
        public decimal? qty { get; set; }
        public decimal? packQty { get; set; }
        public int id { get; set; }
        public string serialized { get; set; }
        public string description { get; set; }
        public string productDescription { get; set; }
    }
}
