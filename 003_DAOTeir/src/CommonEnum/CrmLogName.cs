namespace DAOTeir.CommonEnum
{
    /// <summary>
    /// CrmTimeLineLog.recordType of an activity entry and of a note entry.
    /// </summary>
    public enum CrmLogName
    {
        ActivityTextUpdated = 1,
        Notecreatedupdated = 2
    }
}
