namespace DAOTeir.CommonEnum
{
    /// <summary>
    /// CrmActivity.status: 0 is the not-started state that repeats are read in, 2 sets the
    /// completion date and 3 the cancellation date (CrmActivityRepository.updateStatus).
    /// </summary>
    public enum CrmActivityStatus
    {
        Notstarted = 0,
        Complete = 2,
        Cancel = 3
    }
}
