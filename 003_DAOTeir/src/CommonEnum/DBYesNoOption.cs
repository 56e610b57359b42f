namespace DAOTeir.CommonEnum
{
    /// <summary>
    /// Integer flags stored as 0 or 1, such as repeatFlag and repeatEveryOnDayFlag.
    /// </summary>
    public enum DBYesNoOption
    {
        No = 0,
        Yes = 1
    }
}
