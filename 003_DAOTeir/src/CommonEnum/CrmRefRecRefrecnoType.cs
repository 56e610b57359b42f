namespace DAOTeir.CommonEnum
{
    /// <summary>
    /// CrmTimeLineLog.actionType: an entry added (1) or changed (2), and a changed task, meeting or
    /// call as EnumCrmActivityUpdate numbers them.
    /// </summary>
    public enum CrmRefRecRefrecnoType
    {
        Create = 1,
        Setup = 2,
        Task = 6,
        Meeting = 7,
        Call = 8
    }
}
