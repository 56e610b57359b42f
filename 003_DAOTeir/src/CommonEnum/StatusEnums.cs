namespace DAOTeir.CommonEnum
{
    /// <summary>
    /// Status of an assignment row; 1 is active.
    /// </summary>
    public enum StatusEnums
    {
        Active = 1
    }
}
