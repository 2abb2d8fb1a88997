/*
 * Turns lambdas such as () => obj.Prop into SQL text, using the reflected type's name as the table
 * and the member name as the column. An optional alias is appended straight onto the table name,
 * so repeated joins of one table stay distinct. Dotted forms address a column, and underscore
 * forms give a flat column alias.
 */
using System;
using System.Linq.Expressions;

namespace DALCore.Databases.SqlRecords
{
    public partial class SqlField
    {
        public static string onlyField<T>(Expression<Func<T>> memberExpression)
        {
            // The cast throws InvalidCastException when the lambda body is not a plain member
            // access, such as a method call.
            var body = (MemberExpression)memberExpression.Body;

            return body.Member.Name ?? "";
        }

        public static string get<T>(Expression<Func<T>> memberExpression, string alias = null)
        {
            var body = (MemberExpression)memberExpression.Body;

            // For example, Customer.Name with alias "2" yields "Customer2.Name AS Customer2_Name".
            return $"{body.Member.ReflectedType.Name}{alias}.{body.Member.Name} AS {body.Member.ReflectedType.Name}{alias}_{body.Member.Name}";
        }

        public static string onlyAlias<T>(Expression<Func<T>> memberExpression, string alias = null)
        {
            var body = (MemberExpression)memberExpression.Body;

            return $"{body.Member.ReflectedType.Name}{alias}_{body.Member.Name}";
        }

        public static string tableAndField<T>(Expression<Func<T>> memberExpression, string alias = null)
        {
            var body = (MemberExpression)memberExpression.Body;

            return $"{body.Member.ReflectedType.Name}{alias}.{body.Member.Name}";
        }

        public static string asTableAndField<T>(Expression<Func<T>> memberExpression, string alias = null)
        {
            var body = (MemberExpression)memberExpression.Body;

            return $"{body.Member.ReflectedType.Name}{alias}_{body.Member.Name}";
        }

        public static string onlyTableAlias<T>(Expression<Func<T>> memberExpression, string alias = null)
        {
            var body = (MemberExpression)memberExpression.Body;

            return $"{body.Member.ReflectedType.Name}{alias}";
        }

        public static string tableAndField(LambdaExpression memberExpression, string alias = null)
        {
            // Only this overload checks for null; it accepts an untyped LambdaExpression, which
            // lets callers pass expressions built at runtime.
            if (memberExpression == null)
                throw new ArgumentNullException("memberExpression");

            var body = (MemberExpression)memberExpression.Body;

            return $"{body.Member.ReflectedType.Name}{alias}.{body.Member.Name}";
        }
    }
}
