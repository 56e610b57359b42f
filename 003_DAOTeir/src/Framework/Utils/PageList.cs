/*
 * Materializes one page of a query as a list, with its paging figures. The constructor runs two
 * queries on the source: a count, then a skip-take fetch.
 */
namespace DAOTeir.Framework.Utils;
public class PageList<T> : List<T>, IPageList
{
    public int TotalCount { get; private set; }
    public int PageCount { get; private set; }
    public int Page { get; private set; }
    public int PageSize { get; private set; }

    public PageList(IQueryable<T> source, int page, int pageSize)
    {
        TotalCount = source.Count();
        PageCount = GetPageCount(pageSize, TotalCount);
        // Page is stored zero-based: page 3 becomes 2, and 0 or a negative value becomes 0.
        Page = page < 1 ? 0 : page - 1;
        PageSize = pageSize;
        AddRange(source.Skip(Page * PageSize).Take(PageSize).ToList());
    }

    private int GetPageCount(int pageSize, int totalCount)
    {
        if (pageSize == 0)
            return 0;

        int remainder = totalCount % pageSize;
        // Ceiling division: 25 items at size 10 gives 2 plus 1, so 3 pages.
        return (totalCount / pageSize) + (remainder == 0 ? 0 : 1);
    }
}
