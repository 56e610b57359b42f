using NodaTime;
using System.ComponentModel.DataAnnotations.Schema;

namespace EntityModel.Models
{
    /// <summary>
    /// A manifest's loading or unloading summary, keyed by Id; ManNo names the manifest and Status
    /// is "Loaded" or "Unloaded".
    /// </summary>
    public partial class Manifestsummary
    {
        public int Id { get; set; }
        public string ManNo { get; set; }
        public string Status { get; set; }
        public LocalDateTime? ActivityTime { get; set; }
        /// <summary>
        /// NotMapped text form of ActivityTime for display; it is not saved.
        /// </summary>
        [NotMapped]
        public string ActivityTimeStr { get; set; }
    }
}
