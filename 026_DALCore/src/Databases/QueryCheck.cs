/*
 * Inlines SqlParameter values into SQL text as literals. ParameterReplace swaps each parameter
 * name for the text that ParameterValueForSQL builds from the parameter's SqlDbType. Strings and
 * dates are wrapped in single quotes with embedded quotes doubled, bits become 1 or 0, and other
 * values use ToString.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace DALCore.Databases {
    static class QueryCheck {

        public static string ParameterReplace(string str, List<SqlParameter> listParameters) {
            foreach (SqlParameter param in listParameters) {
                // A name is replaced only when bounded by spaces or parentheses: with @id = 5, "x
                // = @id )" becomes "x = 5 )". "@id," or a name at the very end of the text is left
                // as is, and "@idx" is never touched by @id.
                str = str.Replace(" " + param.ParameterName + " ", " " + ParameterValueForSQL(param) + " ");
                str = str.Replace("(" + param.ParameterName + ")", "(" + ParameterValueForSQL(param) + ")");
                str = str.Replace("(" + param.ParameterName + " ", "(" + ParameterValueForSQL(param) + " ");
                str = str.Replace(" " + param.ParameterName + ")", " " + ParameterValueForSQL(param) + ")");
            }
            return str;
        }

        private static string ParameterValueForSQL(SqlParameter sp) {
            string sqlValue = "";
            switch (sp.SqlDbType) {
                case SqlDbType.Date:
                    // Value must be a DateTime. Any other type, including null, makes the as-cast
                    // null and .Value throw InvalidOperationException. Output is quoted
                    // yyyy-MM-dd.
                    sqlValue = "'" + (sp.Value as DateTime?).Value.ToString("yyyy-MM-dd").Replace("'", "''") + "'";
                    break;

                case SqlDbType.DateTime:
                case SqlDbType.DateTime2:
                case SqlDbType.DateTimeOffset:
                    // A DateTimeOffset keeps its offset through zzz, for example +02:00. Any other
                    // value must be a DateTime and loses its fractional seconds.
                    sqlValue = "'" + (sp.Value is DateTimeOffset ? ((DateTimeOffset)sp.Value).ToString("yyyy-MM-dd HH:mm:ss zzz") : (sp.Value as DateTime?).Value.ToString("yyyy-MM-dd HH:mm:ss")).Replace("'", "''") + "'";
                    break;

                case SqlDbType.Char:
                case SqlDbType.NChar:
                case SqlDbType.NText:
                case SqlDbType.NVarChar:
                case SqlDbType.UniqueIdentifier:
                case SqlDbType.Text:
                case SqlDbType.VarChar:
                case SqlDbType.Xml:
                case SqlDbType.Time:
                    // Time and UniqueIdentifier values are quoted like text, using their ToString
                    // form.
                    sqlValue = "'" + sp.Value.ToString().Replace("'", "''") + "'";
                    break;

                // Boolean.TryParse ignores case and surrounding spaces, so "TRUE" gives 1. "2.5"
                // fails as a boolean and gives 1 as a number.
                case SqlDbType.Bit:
                    bool b;
                    decimal d;
                    // Anything that doesn't parse as a boolean comes out as 1 if it is a nonzero number, else 0.
                    sqlValue = (Boolean.TryParse(sp.Value.ToString(), out b) ? (b ? "1" : "0") : (decimal.TryParse(sp.Value.ToString(), out d) && d != 0 ? "1" : "0"));
                    break;

                case SqlDbType.Decimal:
                case SqlDbType.Float:
                    // Commas become dots so a value printed under a comma-decimal culture still
                    // reads as a SQL number: 3,5 becomes 3.5.
                    sqlValue = sp.Value.ToString().Replace("'", "''").Replace(",", ".");
                    break;

                default:
                    // Other types, such as Int, are written unquoted, so 42 becomes 42.
                    sqlValue = sp.Value.ToString().Replace("'", "''");
                    break;
            }
            return sqlValue;
        }
    }
}
