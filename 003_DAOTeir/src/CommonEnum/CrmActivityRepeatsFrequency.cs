namespace DAOTeir.CommonEnum
{
    /// <summary>
    /// CrmActivity.frequency of a custom repeat, numbered as Crmactivity.frequencyFlagName shows it.
    /// </summary>
    public enum CrmActivityRepeatsFrequency
    {
        Days = 1,
        WeekDay = 2,
        Month = 3,
        Year = 4
    }
}
