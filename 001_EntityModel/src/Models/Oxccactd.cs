using NodaTime;
using System.ComponentModel.DataAnnotations.Schema;

namespace EntityModel.Models
{
    /// <summary>
    /// One entry of a consignment's or manifest's activity log, keyed by Id; DocNo and DocType
    /// ("C" consignment, "M" manifest) name the document it belongs to.
    /// </summary>
    public partial class Oxccactd
    {
        public int Id { get; set; }
        public int DocNo { get; set; }
        public string DocType { get; set; }
        public string RefNo { get; set; }
        public string ActionCode { get; set; }
        public LocalDate? ActDate { get; set; }
        /// <summary>
        /// The time of day as text, apart from ActDate.
        /// </summary>
        public string ActTime { get; set; }
        public string Description { get; set; }
        public string DelayReason { get; set; }
        public string HideFromCust { get; set; }
        public string UserId { get; set; }
        /// <summary>
        /// NotMapped text forms of ActDate and ActTime for display; they are not saved.
        /// </summary>
        [NotMapped]
        public string ActDateStr { get; set; }
        [NotMapped]
        public string ActTimeStr { get; set; }
    }
}
