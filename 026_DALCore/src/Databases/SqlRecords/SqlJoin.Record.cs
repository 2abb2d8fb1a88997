using System;
using System.Linq.Expressions;

namespace DALCore.Databases.SqlRecords
{
    public partial class SqlJoin
    {
        /// <summary>
        /// LEFT join of the table the first expression gives (a record's TABLE_ALIAS, read when the
        /// join is built) on the two fields, as SqlJoin.get joins a record.
        /// </summary>
        public static string join<T>(Expression<Func<string>> tabelaAliasJoin, Expression<Func<T>> fieldFromON, Expression<Func<T>> fieldJoinON, string tabelaAliasFrom = "")
            => join(TIPO_JOIN.LEFT, tabelaAliasJoin.Compile()(), fieldFromON, fieldJoinON, tabelaAliasFrom);
    }
}
