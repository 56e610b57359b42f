namespace DAOTeir.Framework.Enums
{
    /// <summary>
    /// Timeline action types for a changed task, meeting or call.
    /// </summary>
    public enum EnumCrmActivityUpdate
    {
        Activity_Task_Updated = 6,
        Activity_Meeting_Updated = 7,
        Activity_Call_Updated = 8
    }
}
