/*
 * Holds one detail row tied to an item, a document and a reference, with date, time, user,
 * quantity, comment and reason fields for the Lod and Unl stages, plus one Act entry.
 */
using NodaTime;

namespace EntityModel.Models
{
    public class Oxcitemd
    {
        /// <summary>
        /// Id is the only non-nullable field; every other value, including the item and document
        /// links, may be absent.
        /// </summary>
        public int Id { get; set; }
        public int? ItemId { get; set; }
        public int? LineNo { get; set; }
        public string ItemCode { get; set; }
        public int? DocNo { get; set; }
        public string DocType { get; set; }
        public string RefNo { get; set; }
        public int? ContItemId { get; set; }
        /// <summary>
        /// LocalDate has no time of day, so the matching time is a separate string and a full
        /// moment needs both fields.
        /// </summary>
        public LocalDate? LodDate { get; set; }
        public string LodTime { get; set; }
        public string LodUser { get; set; }
        public int? LodQty { get; set; }
        public int? NonLodQty { get; set; }
        public string LodComments { get; set; }
        public string NonLodReasons { get; set; }
        public LocalDate? UnlDate { get; set; }
        public string UnlTime { get; set; }
        public string UnlUser { get; set; }
        public int? UnlQty { get; set; }
        public int? NonUnlQty { get; set; }
        public string UnlComments { get; set; }
        public string NonUnlReasons { get; set; }
        public string ActCode { get; set; }
        public LocalDate? ActDate { get; set; }
        public string ActDesc { get; set; }
        public string ActTime { get; set; }
        public string UserId { get; set; }
    }
}
