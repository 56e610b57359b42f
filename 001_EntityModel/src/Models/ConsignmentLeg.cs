/*
 * Maps one leg of a consignment's route between locations and depots, ordered by SequenceNumber,
 * with schedule, start and completion times, the user ids for each step, a status code and insert
 * and update audit fields. Times are NodaTime LocalDateTime values, so they carry no time zone or
 * offset.
 */
using NodaTime;

namespace EntityModel.Models
{
    public partial class ConsignmentLeg
    {
        public int Id { get; set; }
        public int? ConDocNo { get; set; }
        public int? SequenceNumber { get; set; }
        public string FromLocation { get; set; }
        public string ToLocation { get; set; }
        public string FromDepot { get; set; }
        public string ToDepot { get; set; }
        public LocalDateTime? ScheduleTime { get; set; }
        public LocalDateTime? StartTime { get; set; }
        public LocalDateTime? CompletionTime { get; set; }
        public string CurrentUserId { get; set; }
        public string CompletionUserId { get; set; }
        public string LegType { get; set; }
        public int? Status { get; set; }
        public bool? FullConsignment { get; set; }  // can be null
        public string InsertUserId { get; set; }
        public LocalDateTime? InsertTime { get; set; }
        public string UpdateUserId { get; set; }
        public LocalDateTime? UpdateTime { get; set; }
        /// <summary>
        /// Links the leg to a manifest in addition to the consignment in ConDocNo.
        /// </summary>
        public int? ManDocNo { get; set; }
    }
}
