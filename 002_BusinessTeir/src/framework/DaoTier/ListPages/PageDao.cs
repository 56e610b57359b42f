namespace BusinessTeir.Framework.DaoTier.ListPages
{
    /// <summary>
    /// Marks one page of a paged list; PageDaoImpl implements it.
    /// </summary>
    public interface PageDao
    {
    }
}
