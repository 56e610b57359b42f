/*
 * Records one scan or activity on an article, tying it to a consignment and a manifest by document
 * and reference numbers, with user, depot, bay and trailer details.
 */
using NodaTime;
using System.ComponentModel.DataAnnotations.Schema;

namespace EntityModel.Models
{
    public partial class ArticleTracking
    {
        public int Id { get; set; }
        public int? ConDocNo { get; set; }
        public string ConRefNo { get; set; }
        public int? ManDocNo { get; set; }
        public string ManRefNo { get; set; }

        public string UserId { get; set; }
        public LocalDateTime? ActivityTime { get; set; }
        /// <summary>
        /// Not mapped, so this text form is never persisted; only the NodaTime ActivityTime is.
        /// </summary>
        [NotMapped]
        public string ActivityTimeStr { get; set; }

        public string ActivityType { get; set; }

        public string ScanId { get; set; }
        public string DepotCode { get; set; }
        public string BayCode { get; set; }
        public string TrailerNo { get; set; }
    }
}
