using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq.Expressions;

namespace DALCore.Databases.SqlRecords
{
    /// <summary>
    /// The parameter of a record field given as the field itself (() => db.tbl.Field), named as
    /// SqlFilter names it: SqlFilter.get(() => field, alias).
    /// </summary>
    public partial class SqlDbParameter
    {
        public static SqlParameter create<T>(Expression<Func<T>> memberExpression, SqlDbType type, object paramValue)
            => create(SqlFilter.get(memberExpression), type, paramValue);

        public static SqlParameter create<T>(Expression<Func<T>> memberExpression, string alias, SqlDbType type, object paramValue)
            => create(SqlFilter.get(memberExpression, alias), type, paramValue);
    }
}
