namespace DAOTeir.CommonEnum
{
    /// <summary>
    /// CrmActivity.repeatEnds; 3 goes with repeatedDate (CrmActivityRepository.UpdateRepeatEndsByCrmActivityRecNo).
    /// </summary>
    public enum CrmActivityRepeatsEnds
    {
        Never = 1,
        AfterTimes = 2,
        OnDate = 3
    }
}
