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

        /// <summary>
        /// The same with the record's type named (create&lt;ProdutoGrade&gt;(() =&gt; db.tbl.Ide, ...)).
        /// </summary>
        public static SqlParameter create<TRecord>(Expression<Func<object>> memberExpression, SqlDbType type, object paramValue)
            => create(SqlFilter.get<TRecord>(memberExpression), type, paramValue);

        public static SqlParameter create<TRecord>(Expression<Func<object>> memberExpression, string alias, SqlDbType type, object paramValue)
            => create(SqlFilter.get<TRecord>(memberExpression, alias), type, paramValue);
    }
}
