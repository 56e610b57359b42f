namespace DAOTeir.CommonEnum
{
    /// <summary>
    /// CRM entity of an assignment row, numbered as the timeline numbers its entries (a lead is 3).
    /// </summary>
    public enum EntityTypeEnums
    {
        Lead = 3
    }
}
