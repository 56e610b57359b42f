namespace DAOTeir.CommonEnum
{
    /// <summary>
    /// Kind of a CrmActivity row (CrmActivity.recordType); action items are the rows whose count
    /// the dashboard reads with recordtype=3.
    /// </summary>
    public enum CrmActivityRecordType
    {
        Task = 0,
        Meeting = 1,
        Call = 2,
        Actionitem = 3
    }
}
