using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using Util.Extensions;

namespace DALCore.Databases.SqlRecords
{
    /// <summary>
    /// Builds JOIN clauses whose ON side uses the same Class+suffix.Property column naming as
    /// SqlFunction.
    /// </summary>
    public partial class SqlJoin
    {
        public enum TIPO_JOIN
        {
            /// <summary>
            /// The Description text is what gets written into the SQL, so it must stay a valid join
            /// keyword.
            /// </summary>
            [Description("LEFT")]
            LEFT = 0,
            [Description("RIGHT")]
            RIGHT = 1,
            [Description("INNER")]
            INNER = 2,
            [Description("FULL")]
            FULL = 3,

            // Other names the callers give the same joins. A plain (NENHUM, EQUAL, _JOIN) join is
            // an inner join; CROSS is written with an ON, so it joins as INNER too; the optional
            // (OPC) join, the simple one (SIMPLES: payment forms with or without a card
            // administrator) and JOIN (its callers join optional rows: a settlement's sale or
            // return, a sale's NF-e/NFC-e/CF-e, a product's class or brand) keep the rows that
            // have no match, as a LEFT join does.
            [Description("LEFT")] LEFT_JOIN = LEFT, [Description("LEFT")] Left = LEFT, [Description("LEFT")] left = LEFT,
            [Description("LEFT")] _L_JOIN = LEFT, [Description("LEFT")] INNER_JOIN_OPC = LEFT, [Description("LEFT")] SIMPLES = LEFT, [Description("LEFT")] JOIN = LEFT,
            [Description("RIGHT")] RIGHT_JOIN = RIGHT, [Description("RIGHT")] Right = RIGHT,
            [Description("INNER")] INNER_JOIN = INNER, [Description("INNER")] INNERJOIN = INNER, [Description("INNER")] InnerJoin = INNER,
            [Description("INNER")] Inner = INNER, [Description("INNER")] inner = INNER,
            [Description("INNER")] NENHUM = INNER, [Description("INNER")] EQUAL = INNER,
            [Description("INNER")] _JOIN = INNER, [Description("INNER")] CROSS = INNER
        }

        /// <summary>
        /// customFromField and customJoinField are alias suffixes appended to the table text and to
        /// the class name in the ON. customFromField follows tabelaAliasFrom only when
        /// tabelaAliasFrom is not empty.
        /// </summary>
        public static string join<T>(TIPO_JOIN tipo, string tabelaAliasJoin, Expression<Func<T>> fieldFromON, Expression<Func<T>> fieldJoinON, string tabelaAliasFrom = "", string customFromField = null, string customJoinField = null)
        {
            var primeiroCampoFrom = ((MemberExpression)fieldFromON.Body).Member;
            var primeiroCampoJoin = ((MemberExpression)fieldJoinON.Body).Member;

            string sql = " " + tabelaAliasFrom + (tabelaAliasFrom.isNotEmpty() ? customFromField : string.Empty) + " " + tipo.toStringDescription() + " JOIN " + tabelaAliasJoin + customJoinField + " ON "
                + primeiroCampoFrom.ReflectedType.Name + customFromField + "." + primeiroCampoFrom.Name + " = " + primeiroCampoJoin.ReflectedType.Name + customJoinField + "." + primeiroCampoJoin.Name + " ";

            return sql;
        }

        /// <summary>
        /// LEFT and INNER joins under their own names.
        /// </summary>
        public static string leftJoin<T>(string tabelaAliasJoin, Expression<Func<T>> fieldFromON, Expression<Func<T>> fieldJoinON, string tabelaAliasFrom = "", string customFromField = null, string customJoinField = null)
            => join(TIPO_JOIN.LEFT, tabelaAliasJoin, fieldFromON, fieldJoinON, tabelaAliasFrom, customFromField, customJoinField);

        public static string innerJoin<T>(string tabelaAliasJoin, Expression<Func<T>> fieldFromON, Expression<Func<T>> fieldJoinON, string tabelaAliasFrom = "", string customFromField = null, string customJoinField = null)
            => join(TIPO_JOIN.INNER, tabelaAliasJoin, fieldFromON, fieldJoinON, tabelaAliasFrom, customFromField, customJoinField);

        /// <summary>
        /// LEFT join of the record that the first expression names (its TABLE_ALIAS), on the two
        /// fields.
        /// </summary>
        public static string get<TRecord, T>(Expression<Func<TRecord>> record, Expression<Func<T>> fieldFromON, Expression<Func<T>> fieldJoinON) where TRecord : DALCore.Interfaces.IDataRecord
            => join(TIPO_JOIN.LEFT, record.Compile()().TABLE_ALIAS, fieldFromON, fieldJoinON);

        /// <summary>
        /// The same join with the ON fields first: jt is the join type, aliasTabelaJoin the joined
        /// table, tableAlias the table joined from and aliasRelacionamento the suffix of the joined
        /// table's alias.
        /// </summary>
        public static string join<T>(Expression<Func<T>> fieldFromON, Expression<Func<T>> fieldJoinON, TIPO_JOIN jt, string aliasTabelaJoin, string tableAlias = "", string aliasRelacionamento = null)
            => join(jt, aliasTabelaJoin, fieldFromON, fieldJoinON, tableAlias, null, aliasRelacionamento);

        /// <summary>
        /// Pairs fieldFromON[i] with fieldJoinON[i] and joins the pairs with AND. Both lists must
        /// have the same length.
        /// </summary>
        public static string join<T>(TIPO_JOIN tipo, string tabelaAliasJoin, List<Expression<Func<T>>> fieldFromON, List<Expression<Func<T>>> fieldJoinON, string tabelaAliasFrom = "", string customFromField = null, string customJoinField = null, bool ignoreAcentos = false)
        {
            // When requested, the collation goes on the left-hand column of each comparison.
            string ignoraAcentuamento = ignoreAcentos ? " COLLATE sql_latin1_general_cp1251_ci_as " : string.Empty;

            if (fieldFromON.Count != fieldJoinON.Count)
            {
                throw new Exception($"Erro interno de contrução do Join: parametros divergentes no ON");
            }

            string sql = " " + tabelaAliasFrom + (tabelaAliasFrom.isNotEmpty() ? customFromField : string.Empty) + " " + tipo.toStringDescription() + " JOIN " + tabelaAliasJoin + customJoinField + " ON ";

            for(int i = 0; i < fieldFromON.Count; i++)
            {
                var primeiroCampoFrom = ((MemberExpression)fieldFromON[i].Body).Member;
                var primeiroCampoJoin = ((MemberExpression)fieldJoinON[i].Body).Member;

                // AND comes before every pair except the first, so an empty list leaves a bare "ON
                // " with no condition.
                sql += (!i.Equals(0) ? " AND " : "");
                sql += primeiroCampoFrom.ReflectedType.Name + customFromField + "." + primeiroCampoFrom.Name + ignoraAcentuamento + " = " + primeiroCampoJoin.ReflectedType.Name + customJoinField + "." + primeiroCampoJoin.Name + " ";
            }

            return sql;
        }
    }
}
