using NodaTime;
using System.ComponentModel.DataAnnotations.Schema;

namespace EntityModel.Models
{
    /// <summary>
    /// An article reported missing at a depot, or found at one, keyed by Id; ScanId is the
    /// article's scanned barcode.
    /// </summary>
    public partial class MissingArticle
    {
        public int Id { get; set; }
        public string ScanId { get; set; }
        public string MissingDepot { get; set; }
        public string MissingBay { get; set; }
        public string MissingUser { get; set; }
        public string MissingComment { get; set; }
        public LocalDateTime? MissingTime { get; set; }
        public string FoundDepot { get; set; }
        public string FoundBay { get; set; }
        public string FoundUser { get; set; }
        public string FoundComment { get; set; }
        public LocalDateTime? FoundTime { get; set; }
        /// <summary>
        /// NotMapped text forms of MissingTime and FoundTime as the client sends them; they are
        /// not saved.
        /// </summary>
        [NotMapped]
        public string MissingTimeStr { get; set; }
        [NotMapped]
        public string FoundTimeStr { get; set; }
    }
}
