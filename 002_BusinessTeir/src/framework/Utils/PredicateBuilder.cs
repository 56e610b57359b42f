using System;
using System.Linq.Expressions;
using System.Linq;

namespace BusinessTeir.Framework.Utils
{
	/// <summary>
	/// Helper class for automating some LINQ to SQL queries.
	/// </summary>
	public static class PredicateBuilder
	{
		/// <summary>
		/// Always returns true.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		public static Expression<Func<T, bool>> True<T>() { return f => true; }

		/// <summary>
		/// Always returns false.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		public static Expression<Func<T, bool>> False<T>() { return f => false; }

		/// <summary>
		/// Performs a logical OR using one or two lambda expressions.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="expr1">Lambda expression 1.</param>
		/// <param name="expr2">Lambda expression 2.</param>
		/// <returns>Expression tree consisting of the two OR'ed expression evaluations.</returns>
		public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> expr1,
											Expression<Func<T, bool>> expr2)
		{
			// The second lambda is invoked with the first lambda's parameters, so both test the
			// same element without rewriting its body.
			var invokedExpr = Expression.Invoke(expr2, expr1.Parameters.Cast<Expression>());
			// OrElse short-circuits, so the second filter runs only when the first is false. Start
			// a chain from False<T>() so an empty chain matches nothing.
			return Expression.Lambda<Func<T, bool>>(Expression.OrElse(expr1.Body, invokedExpr), expr1.Parameters);
		}

		/// <summary>
		/// Performs a logical AND using one or two lambda expressions.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="expr1">Lambda expression 1.</param>
		/// <param name="expr2">Lambda expression 2.</param>
		/// <returns>Expression tree consisting of the two AND'ed expression evaluations.</returns>
		public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> expr1,
											Expression<Func<T, bool>> expr2)
		{
			// Some query providers cannot translate Invoke nodes, so the combined tree works only
			// where invocation expressions are supported.
			var invokedExpr = Expression.Invoke(expr2, expr1.Parameters.Cast<Expression>());
			// AndAlso short-circuits. Start a chain from True<T>() so an empty chain matches
			// everything.
			return Expression.Lambda<Func<T, bool>>(Expression.AndAlso(expr1.Body, invokedExpr), expr1.Parameters);
		}
	}
}
