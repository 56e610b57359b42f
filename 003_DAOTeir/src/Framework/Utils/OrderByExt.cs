/*
 * Sorts a query by a property or field named at runtime. It builds a lambda that selects that
 * member, then calls Queryable's OrderBy, ThenBy or their Descending forms through the source's
 * provider, so the sort stays inside the query. ThenBy is for adding a secondary key to a source
 * that is already ordered.
 */
using System.Linq.Expressions;

namespace DAOTeir.Framework.Utils;
public static class OrderByExt
{
    public static IOrderedQueryable<T> OrderBy<T>(this IQueryable<T> source, string propertyName, bool isDescending = false, bool anotherLevel = false)
    {
        var param = Expression.Parameter(typeof(T), string.Empty);
        // Throws ArgumentException when T has no property or field by this name.
        var property = Expression.PropertyOrField(param, propertyName);
        var sort = Expression.Lambda(property, param);

        var call = Expression.Call(
            typeof(Queryable),
            (!anotherLevel ? "OrderBy" : "ThenBy") + (isDescending ? "Descending" : string.Empty),
            new[] { typeof(T), property.Type },
            source.Expression,
            Expression.Quote(sort));

        return (IOrderedQueryable<T>)source.Provider.CreateQuery<T>(call);
    }
}
