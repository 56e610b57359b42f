namespace DAOTeir.CommonEnum
{
    /// <summary>
    /// CrmTimeLineLog.actionType of a note entry: added, updated or deleted, as DealManager logs them.
    /// </summary>
    public enum ActionTypeEnums
    {
        create = 1,
        update = 2,
        delete = 12
    }
}
