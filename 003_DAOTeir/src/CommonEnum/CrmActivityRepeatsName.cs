namespace DAOTeir.CommonEnum
{
    /// <summary>
    /// CrmActivity.repeatType, numbered as Crmactivity.repeatTypeName shows it; 5 is no repeat,
    /// so a custom repeat, which follows Frequency instead, comes after it.
    /// </summary>
    public enum CrmActivityRepeatsName
    {
        Daily = 1,
        Weekly = 2,
        Monthly = 3,
        Yearly = 4,
        Custom = 6
    }
}
