namespace DAOTeir.CommonEnum
{
    /// <summary>
    /// CrmTimeLineLog.recordType of a lead entry, the type LeadRepository reads a lead's timeline by.
    /// </summary>
    public enum FunctionEnums
    {
        leadDetail = 3
    }
}
