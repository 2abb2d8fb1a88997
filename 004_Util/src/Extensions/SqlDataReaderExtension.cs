using System;
using System.Data.SqlClient;
using System.Linq.Expressions;

namespace Util.Extensions
{
    /// <summary>
    /// Reads a column of the current row by ordinal (the ordinals that the DataRecords' buildIndex
    /// fills). A NULL column gives the value an empty entity holds: 0, false, Guid.Empty, an empty
    /// string, the default date (Tool.getDefaultDateTime) and a null byte array.
    /// </summary>
    public static class SqlDataReaderExtension
    {
        private static object value(SqlDataReader dr, int i) => dr.IsDBNull(i) ? null : dr.GetValue(i);

        public static string toString(this SqlDataReader dr, int i) => value(dr, i)?.ToString() ?? string.Empty;

        public static int toInt(this SqlDataReader dr, int i) { var v = value(dr, i); return v == null ? 0 : Convert.ToInt32(v); }

        public static long toLong(this SqlDataReader dr, int i) { var v = value(dr, i); return v == null ? 0 : Convert.ToInt64(v); }

        public static short toShort(this SqlDataReader dr, int i) { var v = value(dr, i); return v == null ? (short)0 : Convert.ToInt16(v); }

        public static decimal toDecimal(this SqlDataReader dr, int i) { var v = value(dr, i); return v == null ? 0 : Convert.ToDecimal(v); }

        public static bool toBool(this SqlDataReader dr, int i) { var v = value(dr, i); return v != null && Convert.ToBoolean(v); }

        public static Guid toGuid(this SqlDataReader dr, int i)
        {
            var v = value(dr, i);
            return v == null ? Guid.Empty : v is Guid g ? g : Guid.TryParse(v.ToString(), out Guid r) ? r : Guid.Empty;
        }

        public static DateTime toDateTime(this SqlDataReader dr, int i)
        {
            var v = value(dr, i);
            return v == null ? Tool.getDefaultDateTime() : v is DateTimeOffset o ? o.DateTime : Convert.ToDateTime(v);
        }

        public static byte[] toByteArray(this SqlDataReader dr, int i) => value(dr, i) as byte[];

        // The same reads written from the ordinal's side: ordinal.toInt(dr).
        public static string toString(this int i, SqlDataReader dr) => dr.toString(i);
        public static int toInt(this int i, SqlDataReader dr) => dr.toInt(i);
        public static long toLong(this int i, SqlDataReader dr) => dr.toLong(i);
        public static short toShort(this int i, SqlDataReader dr) => dr.toShort(i);
        public static decimal toDecimal(this int i, SqlDataReader dr) => dr.toDecimal(i);
        public static bool toBool(this int i, SqlDataReader dr) => dr.toBool(i);
        public static Guid toGuid(this int i, SqlDataReader dr) => dr.toGuid(i);
        public static DateTime toDateTime(this int i, SqlDataReader dr) => dr.toDateTime(i);
        public static byte[] toByteArray(this int i, SqlDataReader dr) => dr.toByteArray(i);

        /// <summary>
        /// Ordinal of the column that SqlField.get names for the member: Class+alias_Member.
        /// </summary>
        public static int getIndex<T>(this SqlDataReader dr, Expression<Func<T>> memberExpression, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return dr.GetOrdinal(member.ReflectedType.Name + alias + "_" + member.Name);
        }
    }
}
