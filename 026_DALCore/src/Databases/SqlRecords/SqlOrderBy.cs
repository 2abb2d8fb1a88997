/*
 * Builds ORDER BY items from member lambdas, padded with spaces so the caller can join several.
 * ascending, descending and ascendingCastToDate sort on the qualified column Type+alias.Member.
 * The OnlyField variants sort on the underscore name Type+alias_Member plus an optional aliasField
 * suffix, which matches the AS names that SqlFunction gives computed columns.
 */
using System;
using System.Linq.Expressions;

namespace DALCore.Databases.SqlRecords
{
    public partial class SqlOrderBy
    {
        public static string ascending<T>(Expression<Func<T>> memberExpression, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;

            return " " + member.ReflectedType.Name + alias + "." + member.Name + " ASC ";
        }

        /// <summary>
        /// Used when the sort key is an output column alias rather than a table column, such as
        /// Order2_Total produced by a SUM.
        /// </summary>
        public static string ascendingOnlyField<T>(Expression<Func<T>> memberExpression, string alias = null, string aliasField = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;

            return " " + member.ReflectedType.Name + alias + "_" + member.Name + aliasField + " ASC ";
        }

        public static string descending<T>(Expression<Func<T>> memberExpression, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;

            return " " + member.ReflectedType.Name + alias + "." + member.Name + " DESC ";
        }

        public static string descendingOnlyField<T>(Expression<Func<T>> memberExpression, string alias = null, string aliasField = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;

            return " " + member.ReflectedType.Name + alias + "_" + member.Name + aliasField + " DESC ";
        }

        /// <summary>
        /// Sorts by calendar day only, so rows within the same day are not ordered by time.
        /// </summary>
        public static string ascendingCastToDate<T>(Expression<Func<T>> memberExpression, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;

            return "CAST(" + member.ReflectedType.Name + alias + "." + member.Name + " AS DATE) ASC ";
        }
    }
}
