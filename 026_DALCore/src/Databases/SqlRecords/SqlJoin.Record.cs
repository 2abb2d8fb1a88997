using System;
using System.Collections.Generic;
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

        /// <summary>
        /// The join with the record's type named (join&lt;Cor&gt;(tipo, tabela, () =&gt; campo, () =&gt;
        /// campo, ...)): the same text as the () =&gt; member form.
        /// </summary>
        public static string join<TRecord>(TIPO_JOIN tipo, string tabelaAliasJoin, Expression<Func<object>> fieldFromON, Expression<Func<object>> fieldJoinON, string tabelaAliasFrom = "")
            => SqlJoin.join(tipo, tabelaAliasJoin, RecordLambda.of(fieldFromON), RecordLambda.of(fieldJoinON), tabelaAliasFrom);

        /// <summary>
        /// Join of the record TJoin from the record TFrom, both named: the first field is the
        /// joined record's (its record instance gives the TABLE_ALIAS, so it must be created), the
        /// second the field of the record joined from:
        /// join&lt;Favorito_ProdutoDR, ProdutoDR&gt;(INNER, () =&gt; db.tbl.ProdutoDR.Ide, () =&gt; db.tbl.Produto__Ide).
        /// </summary>
        public static string join<TFrom, TJoin>(TIPO_JOIN tipo, Expression<Func<object>> fieldJoinON, Expression<Func<object>> fieldFromON)
        {
            var body = fieldJoinON.Body is UnaryExpression u ? u.Operand : fieldJoinON.Body;
            var owner = ((MemberExpression)body).Expression;
            var record = (DALCore.Interfaces.IDataRecord)Expression.Lambda<Func<object>>(Expression.Convert(owner, typeof(object))).Compile()();
            return SqlJoin.join(tipo, record.TABLE_ALIAS, RecordLambda.of(fieldFromON), RecordLambda.of(fieldJoinON));
        }
    }

    public partial class SqlFilter
    {
        public static string inForString<TRecord>(Expression<Func<object>> e, List<string> listIn, string alias = null) => inForString(RecordLambda.of(e), listIn, alias);
    }
}
