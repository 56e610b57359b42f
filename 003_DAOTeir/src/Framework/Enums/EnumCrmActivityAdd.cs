namespace DAOTeir.Framework.Enums
{
    /// <summary>
    /// Timeline action types for a new task, meeting or call.
    /// </summary>
    public enum EnumCrmActivityAdd
    {
        Activity_Task_Added = 3,
        Activity_Meeting_Added = 4,
        Activity_Call_Added = 5
    }
}
