namespace DAOTeir.Framework.Enums
{
    /// <summary>
    /// Timeline record type of an activity entry (CrmLogName.ActivityTextUpdated in the business tier).
    /// </summary>
    public enum EnumCrmActivityLogType
    {
        Activity = 1
    }
}
