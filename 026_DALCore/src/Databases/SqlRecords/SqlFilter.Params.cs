using System;
using System.Linq.Expressions;

namespace DALCore.Databases.SqlRecords
{
    /// <summary>
    /// The suffixes that between and betweenOnlyDate give the parameters of a range by default
    /// (@ClassIN_Field AND @ClassFN_Field), under the names the callers use for them. A parameter
    /// for one end of the range is get(() => field, IN) or get(() => field, FN).
    /// </summary>
    public partial class SqlFilter
    {
        public const string IN = "IN";
        public const string FN = "FN";

        public const string BETWEEN_INITIALIZE = IN;
        public const string BETWEEN_END = FN;
        public const string PART_VALUE_IN = IN;
        public const string PART_VALUE_FN = FN;
        public const string DB_PARAM_IN = IN;
        public const string DB_PARAM_FN = FN;

        public static class SUFIXO { public const string IN = SqlFilter.IN; public const string FN = SqlFilter.FN; }
        public static class TIPO_ADDPARAM { public const string IN = SqlFilter.IN; public const string FN = SqlFilter.FN; }
        public static class IDENTIFIER_PARAM { public const string IN = SqlFilter.IN; public const string FN = SqlFilter.FN; }
        public static class TIPO_FILTRO { public const string INICIO = IN; public const string FIM = FN; }
        public static class TIPO_FILTRO_BETWEEN { public const string INICIO = IN; public const string FINAL = FN; }
        public static class OPERATOR { public const string RANGE_INITIAL = IN; public const string RANGE_FINAL = FN; }

        public enum TIPO_FILTER { IN, FN }

        /// <summary>
        /// The parameter for one end of a range: get(() => field, filter: TIPO_FILTER.IN).
        /// </summary>
        public static string get<T>(Expression<Func<T>> memberExpression, TIPO_FILTER filter) => get(memberExpression, filter.ToString(), null);
    }

    /// <summary>
    /// The range suffixes under another name (BW: between).
    /// </summary>
    public static class OperatorSqlFilter
    {
        public const string BW_Init = SqlFilter.IN;
        public const string BW_End = SqlFilter.FN;
    }
}
