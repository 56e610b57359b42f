/*
 * Maps one participant of an activity: the activity record number, an entity type code, the
 * participant's id and name, and an owner flag kept as text.
 */
namespace EntityModel.Models
{
    public partial class ActivityParticipant
    {
        public int RecNo { get; set; }
        public long? ActivityRecno { get; set; }
        public int? EntityType { get; set; }
        public string ParticipantId { get; set; }
        public string ParticipantName { get; set; }
        public string IsOwner { get; set; }
    }
}
