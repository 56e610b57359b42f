using System.Linq.Expressions;

namespace DAOTeir.Framework.Utils;
public static class PredicateBuilder
{
    /// <summary>
    /// Creates a predicate that evaluates to true.
    /// </summary>
    public static Expression<Func<T, bool>> True<T>()
    {
        // Seed for a chain of And calls, since true AND x is x.
        return f => true;
    }
    /// <summary>
    /// Creates a predicate that evaluates to false.
    /// </summary>
    public static Expression<Func<T, bool>> False<T>()
    {
        // Seed for a chain of Or calls, since false OR x is x.
        return f => false;
    }

    /// <summary>
    /// Combines two predicates with a logical OR.
    /// </summary>
    public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> expr1, Expression<Func<T, bool>> expr2)
    {
        // expr2 is invoked with expr1's parameters so both sides share one parameter; the result
        // holds an Invoke node the query provider must be able to translate.
        var invokedExpr = Expression.Invoke(expr2, expr1.Parameters.Cast<Expression>());
        // OrElse short-circuits, so expr2 is only evaluated when expr1 is false in memory.
        return Expression.Lambda<Func<T, bool>>(Expression.OrElse(expr1.Body, invokedExpr), expr1.Parameters);
    }

    /// <summary>
    /// Combines two predicates with a logical AND.
    /// </summary>
    public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> expr1, Expression<Func<T, bool>> expr2)
    {
        // expr2 is invoked with expr1's parameters so both sides share one parameter; the result
        // holds an Invoke node the query provider must be able to translate.
        var invokedExpr = Expression.Invoke(expr2, expr1.Parameters.Cast<Expression>());
        // AndAlso short-circuits, so expr2 is only evaluated when expr1 is true in memory.
        return Expression.Lambda<Func<T, bool>>(Expression.AndAlso(expr1.Body, invokedExpr), expr1.Parameters);
    }
}
