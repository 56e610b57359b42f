/*
 * Lets a query be paged fluently; pageNumber is one-based, as PageList expects.
 */
namespace DAOTeir.Framework.Utils;
public static class PageListExtensions
{
    public static PageList<T> ToPageList<T>(this IQueryable<T> source, int pageNumber, int pageSize)
    {
        return new PageList<T>(source, pageNumber, pageSize);
    }
}
