namespace DAOTeir.CommonEnum
{
    /// <summary>
    /// What an activity is related to (CrmActivity.relatedTo); 1 is a lead.
    /// </summary>
    public enum CrmActivityRelatedTo
    {
        Lead = 1
    }
}
