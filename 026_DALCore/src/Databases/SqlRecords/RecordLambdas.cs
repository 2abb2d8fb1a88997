/*
 * Lets callers name the record type in a helper call while the member-based builders still produce
 * the SQL text. Each generic overload turns its lambda into a parameterless lambda over the same
 * member through RecordLambda.of and passes that on. Because of returns dynamic, the target
 * overload of get, equal, like and the rest is chosen at run time from the member's type. TRecord
 * only selects these overloads or is handed on to another generic one.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace DALCore.Databases.SqlRecords
{
    /// <summary>
    /// The helpers called with the record's type named (SqlFilter.equal&lt;TabelaPrecoDR&gt;(p =&gt;
    /// db.tbl.Nome) or ...&lt;Financeiro_CaixaDR&gt;(() =&gt; db.tbl.Codigo)): they read the same member
    /// and build the same text as the () =&gt; member forms.
    /// </summary>
    internal static class RecordLambda
    {
        /// <summary>
        /// The () =&gt; member lambda of the member that the lambda reads (its body without the
        /// conversion to object), typed by the member, so that it binds to the generic helpers.
        /// </summary>
        internal static dynamic of(LambdaExpression e) => Expression.Lambda(e.Body is UnaryExpression u ? u.Operand : e.Body);
    }

    public partial class SqlFilter
    {
        /// <summary>
        /// Example: for an int member, () =&gt; db.tbl.Codigo as Func&lt;object&gt; has the body
        /// Convert(db.tbl.Codigo, object). RecordLambda.of removes the conversion and returns an
        /// Expression&lt;Func&lt;int&gt;&gt;, so get binds to its member form with int. A string
        /// member has no conversion and yields Expression&lt;Func&lt;string&gt;&gt;.
        /// </summary>
        public static string get<TRecord>(Expression<Func<object>> e, string alias = null, string aliasParameter = null) => get(RecordLambda.of(e), alias, aliasParameter);
        /// <summary>
        /// The record parameter is dropped: the new lambda has no parameters, so the body must
        /// reach the member without using the lambda's parameter, as p =&gt; db.tbl.Nome does.
        /// </summary>
        public static string get<TRecord>(Expression<Func<TRecord, object>> e, string alias = null, string aliasParameter = null) => get(RecordLambda.of(e), alias, aliasParameter);
        /// <summary>
        /// Because the argument is dynamic, a member type with no matching equal overload fails
        /// when called, with a RuntimeBinderException, rather than at compile time.
        /// </summary>
        public static string equal<TRecord>(Expression<Func<object>> e, string alias = null, string aliasParameter = null) => equal(RecordLambda.of(e), alias, aliasParameter);
        public static string equal<TRecord>(Expression<Func<TRecord, object>> e, string alias = null, string aliasParameter = null) => equal(RecordLambda.of(e), alias, aliasParameter);
        public static string notEqual<TRecord>(Expression<Func<object>> e, string alias = null, string aliasParameter = null) => notEqual(RecordLambda.of(e), alias, aliasParameter);
        public static string notEqual<TRecord>(Expression<Func<TRecord, object>> e, string alias = null, string aliasParameter = null) => notEqual(RecordLambda.of(e), alias, aliasParameter);
        /// <summary>
        /// These forms take no aliasParameter, only the field and an optional alias.
        /// </summary>
        public static string equalOnlyField<TRecord>(Expression<Func<object>> e, string alias = null) => equalOnlyField(RecordLambda.of(e), alias);
        public static string equalOnlyField<TRecord>(Expression<Func<TRecord, object>> e, string alias = null) => equalOnlyField(RecordLambda.of(e), alias);
        public static string upperEqual<TRecord>(Expression<Func<TRecord, object>> e, string alias = null) => upperEqual(RecordLambda.of(e), alias);
        /// <summary>
        /// The data-parameter aliases default to IN and FN, which resolve inside SqlFilter.
        /// </summary>
        public static string between<TRecord>(Expression<Func<object>> e, string alias = null, string aliasForDataIN = IN, string aliasForDataFN = FN) => between(RecordLambda.of(e), alias, aliasForDataIN, aliasForDataFN);
        /// <summary>
        /// The Guid list is passed on unchanged, so the result for an empty or null list is decided
        /// by the inForGuid form being called.
        /// </summary>
        public static string inForGuid<TRecord>(Expression<Func<object>> e, List<Guid> listIn, string alias = null) => inForGuid(RecordLambda.of(e), listIn, alias);
        public static string inForGuid<TRecord>(Expression<Func<TRecord, object>> e, List<Guid> listIn, string alias = null) => inForGuid(RecordLambda.of(e), listIn, alias);
        public static string inForGuidOnlyField<TRecord>(Expression<Func<object>> e, List<Guid> listIn) => inForGuidOnlyField(RecordLambda.of(e), listIn);
        public static string inForInt<TRecord>(Expression<Func<object>> e, List<int> listIn, string alias = null) => inForInt(RecordLambda.of(e), listIn, alias);
        public static string inForIntOnlyField<TRecord>(Expression<Func<object>> e, List<int> listIn, string alias = null) => inForIntOnlyField(RecordLambda.of(e), listIn, alias);
        public static string inIntOnlyField<TRecord>(Expression<Func<object>> e, List<int> listIn, string alias = null) => inIntOnlyField(RecordLambda.of(e), listIn, alias);
        public static string inForDateTimeWithMilliseconds<TRecord>(Expression<Func<object>> e, List<string> listIn, string alias = null) => inForDateTimeWithMilliseconds(RecordLambda.of(e), listIn, alias);
        /// <summary>
        /// field and ignoreAcentos pass straight through with the defaults given here.
        /// </summary>
        public static string like<TRecord>(Expression<Func<TRecord, object>> e, string alias = null, string aliasParameter = null, string field = "", bool ignoreAcentos = false) => like(RecordLambda.of(e), alias, aliasParameter, field, ignoreAcentos);

        /// <summary>
        /// treatSpecialCharacters: the comparison ignores accents (ignoreAcentos).
        /// </summary>
        public static string likeAll<TRecord>(Expression<Func<TRecord, object>> e, List<string> listVal, bool treatSpecialCharacters) => likeAll(RecordLambda.of(e), listVal, treatSpecialCharacters);
    }

    public partial class SqlField
    {
        /// <summary>
        /// The same conversion for column text: get, onlyField and tableAndField each receive the
        /// parameterless member lambda.
        /// </summary>
        public static string get<TRecord>(Expression<Func<object>> e, string alias = null) => get(RecordLambda.of(e), alias);
        public static string get<TRecord>(Expression<Func<TRecord, object>> e, string alias = null) => get(RecordLambda.of(e), alias);
        public static string onlyField<TRecord>(Expression<Func<object>> e) => onlyField(RecordLambda.of(e));
        public static string onlyField<TRecord>(Expression<Func<TRecord, object>> e) => onlyField(RecordLambda.of(e));
        public static string tableAndField<TRecord>(Expression<Func<object>> e, string alias = null) => tableAndField(RecordLambda.of(e), alias);
    }

    public partial class SqlOrderBy
    {
        /// <summary>
        /// Only ascending has a record-parameter form; descending takes the () =&gt; member form
        /// alone.
        /// </summary>
        public static string ascending<TRecord>(Expression<Func<object>> e, string alias = null) => ascending(RecordLambda.of(e), alias);
        public static string ascending<TRecord>(Expression<Func<TRecord, object>> e, string alias = null) => ascending(RecordLambda.of(e), alias);
        public static string descending<TRecord>(Expression<Func<object>> e, string alias = null) => descending(RecordLambda.of(e), alias);
    }

    public partial class SqlDbParameter
    {
        /// <summary>
        /// The parameter of the member (named as SqlFilter.get names it), typed by its value.
        /// </summary>
        public static System.Data.SqlClient.SqlParameter create<TRecord>(Expression<Func<object>> e, string alias = null, object value = null)
            => createParameter(SqlFilter.get<TRecord>(e, alias), value);
    }

    public partial class SqlJoin
    {
        /// <summary>
        /// join on the named fields: tableJoin is joined to tableJoinPrincipal on
        /// fieldJoinPrincipal = fieldJoin.
        /// </summary>
        public static string join<TRecord>(string tableJoin, Expression<Func<object>> fieldJoinPrincipal, Expression<Func<object>> fieldJoin, TIPO_JOIN join = TIPO_JOIN.INNER, string tableJoinPrincipal = "")
            => SqlJoin.join(join, tableJoin, RecordLambda.of(fieldJoinPrincipal), RecordLambda.of(fieldJoin), tableJoinPrincipal);
    }
}
