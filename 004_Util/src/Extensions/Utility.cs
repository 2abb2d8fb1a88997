using System;
using System.Linq.Expressions;

namespace Util.Extensions
{
    /// <summary>
    /// Joins two predicates on the same type into one (both, or either), over a single parameter,
    /// so the result can be compiled or translated like a predicate written at once. A null left
    /// side gives the right side.
    /// </summary>
    public static class Utility
    {
        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right) =>
            combine(left, right, Expression.AndAlso);

        public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right) =>
            combine(left, right, Expression.OrElse);

        private static Expression<Func<T, bool>> combine<T>(Expression<Func<T, bool>> left, Expression<Func<T, bool>> right, Func<Expression, Expression, BinaryExpression> join)
        {
            if (left == null) return right;
            if (right == null) return left;

            ParameterExpression parameter = left.Parameters[0];
            Expression body = new ReplaceParameter(right.Parameters[0], parameter).Visit(right.Body);
            return Expression.Lambda<Func<T, bool>>(join(left.Body, body), parameter);
        }

        private class ReplaceParameter : ExpressionVisitor
        {
            private readonly ParameterExpression from, to;

            public ReplaceParameter(ParameterExpression from, ParameterExpression to)
            {
                this.from = from;
                this.to = to;
            }

            protected override Expression VisitParameter(ParameterExpression node) => node == from ? to : base.VisitParameter(node);
        }
    }
}
