namespace DAOTeir.Framework.Enums
{
    /// <summary>
    /// Kind of meeting participant stored in activity_participant.entity_type.
    /// </summary>
    public enum EnumParticipantEntityType
    {
        Leader = 1,
        Contact = 2,
        Salerep = 3
    }
}
