/*
 * Builds SQL Server expression fragments as strings for SELECT lists from lambdas such as () =>
 * record.Field. Each method casts the lambda body to MemberExpression. It writes the column as the
 * member's reflected type name, then the optional alias suffix, a dot and the member name, so
 * alias "2" on a member Total of type Order gives Order2.Total. Output column names join the same
 * pieces with an underscore (Order2_Total), and getIndex looks up exactly that name in a
 * SqlDataReader, so both must use the same alias. Nothing runs here: callers splice the returned
 * text into their query, and condition and field strings go in unchanged.
 */
using System;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;

namespace DALCore.Databases.SqlRecords
{
    public class SqlFunction
    {
        /// <summary>
        /// MIN over the column, wrapped by default in ISNULL(..., 0) so that an empty or all-NULL
        /// set yields 0 instead of NULL. The fragment carries no AS name, so the caller names it. A
        /// lambda whose body is not a plain member access, such as one containing a conversion,
        /// makes the cast below throw InvalidCastException.
        /// </summary>
        public static string getMinimo<T>(Expression<Func<T>> memberExpression, string alias = null, bool includeIsNull = true)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;

            // A null alias adds nothing to the concatenation, so the qualifier is then the bare
            // type name.
            return (includeIsNull ? "ISNULL(" : string.Empty) + "MIN(" + member.ReflectedType.Name + alias + "." + member.Name + ")" + (includeIsNull ? ", 0)" : string.Empty);

        }



        /// <summary>
        /// Works like getMinimo but with MAX; with includeIsNull false it returns the raw MAX,
        /// which is NULL when there are no rows.
        /// </summary>
        public static string getMaximo<T>(Expression<Func<T>> memberExpression, string alias = null, bool includeIsNull = true)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;

            return (includeIsNull ? "ISNULL(" : string.Empty) + "MAX(" + member.ReflectedType.Name + alias + "." + member.Name + ")" + (includeIsNull ? ", 0)" : string.Empty);

        }

        /// <summary>
        /// MAX with an AS name. The aggregated column comes from exactly one of memberExpression or
        /// field (a raw SQL expression); passing both or neither throws. aliasField only supplies
        /// the output name, so it can differ from the aggregated column.
        /// </summary>
        public static string getMaximo<T>(Expression<Func<T>> aliasField, Expression<Func<T>> memberExpression = null, string alias = null, string field = "", bool insertNullValidation = true, string customAlias = "", bool createAlias = true)
        {
            string fieldFunction = string.Empty;

            //Os parametros memberExpression e field são opcionais, porém tem que ter umas dos dois
            if (memberExpression != null && string.IsNullOrEmpty(field))
            {
                var member = ((MemberExpression)memberExpression.Body).Member;
                fieldFunction = member.ReflectedType.Name + alias + "." + member.Name;
            }
            else if (memberExpression == null && !string.IsNullOrEmpty(field))
                fieldFunction = field;
            else
                throw new Exception("Erro ao construir a função MAX");

            // With no customAlias the name is built from aliasField: aliasField on Order.Total
            // with alias "2" gives Order2_Total, the form getIndex reads back.
            if (customAlias.isEmpty())
            {
                var memberAS = ((MemberExpression)aliasField.Body).Member;
                customAlias = memberAS.ReflectedType.Name + alias + "_" + memberAS.Name;
            }


            // createAlias false drops the AS so the fragment can nest inside a larger expression;
            // insertNullValidation false drops the COALESCE(..., 0) wrapper.
            return
                (createAlias
                ? (insertNullValidation ? "COALESCE(" : string.Empty) + "MAX(" + fieldFunction + ")" + (insertNullValidation ? ", 0)" : string.Empty) + " AS " + customAlias
                : (insertNullValidation ? "COALESCE(" : string.Empty) + "MAX(" + fieldFunction + ")" + (insertNullValidation ? ", 0)" : string.Empty));
        }

        /// <summary>
        /// CAST to DATE drops the time part, so values from the same day compare and group as
        /// equal.
        /// </summary>
        public static string castToDate<T>(Expression<Func<T>> memberExpression, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;

            return "CAST(" + member.ReflectedType.Name + alias + "." + member.Name + " AS DATE)";
        }

        /// <summary>
        /// Gives the hour as two-digit text: adding 100 before RIGHT(..., 2) pads single digits, so
        /// hour 7 becomes 107 and keeps 07, while hour 13 becomes 113 and keeps 13.
        /// </summary>
        public static string castToHour<T>(Expression<Func<T>> memberExpression, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;

            return "RIGHT(100 + DATEPART(HOUR, " + member.ReflectedType.Name + alias + "." + member.Name + ") , 2)";
        }

        /// <summary>
        /// DATEPART(DW, ...) numbers the weekday according to the session's SET DATEFIRST, so the
        /// same date can give different numbers under different settings.
        /// </summary>
        public static string castToDayOfTheWeek<T>(Expression<Func<T>> memberExpression, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;

            return "DATEPART(DW, " + member.ReflectedType.Name + alias + "." + member.Name + ")";
        }

        /// <summary>
        /// Ordinal of the column aliased Type+alias_Member, as the aggregate helpers name it;
        /// GetOrdinal throws IndexOutOfRangeException when the reader has no such column.
        /// </summary>
        public static int getIndex<T>(Expression<Func<T>> memberExpression, SqlDataReader dr, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;

            return dr.GetOrdinal(member.ReflectedType.Name + alias + "_" + member.Name);
        }

        /// <summary>
        /// take 0 means no paging and returns an empty string. Otherwise skip 20 and take 10 give
        /// OFFSET 20 ROWS FETCH NEXT 10 ROWS ONLY, which SQL Server accepts only after an ORDER BY.
        /// </summary>
        public static string getPagination(int skip, int take)
        {
            return (take == 0 ? string.Empty : string.Format("OFFSET {0} ROWS FETCH NEXT {1} ROWS ONLY", skip, take));
        }

        /// <summary>
        /// SUM with an AS name. Unlike getMaximo, passing neither memberExpression nor field sums
        /// the aliasField column itself, so getSum(() =&gt; o.Total) gives
        /// COALESCE(SUM(Order.Total), 0) AS Order_Total. Passing both still throws.
        /// </summary>
        public static string getSum<T>(Expression<Func<T>> aliasField, Expression<Func<T>> memberExpression = null, string alias = null, string field = "", bool insertNullValidation = true, string customAlias = "", bool createAlias = true)
        {
            string fieldFunction = string.Empty;

            //Os parametros memberExpression e field são opcionais: sem nenhum dos dois, soma o próprio aliasField
            if (memberExpression == null && string.IsNullOrEmpty(field)) memberExpression = aliasField;
            if (memberExpression != null && string.IsNullOrEmpty(field))
            {
                var member = ((MemberExpression)memberExpression.Body).Member;
                fieldFunction = member.ReflectedType.Name + alias + "." + member.Name;
            }
            else if (memberExpression == null && !string.IsNullOrEmpty(field))
                fieldFunction = field;
            else
                throw new Exception("Erro ao construir a função SUM");

            if (customAlias.isEmpty())
            {
                var memberAS = ((MemberExpression)aliasField.Body).Member;
                customAlias = memberAS.ReflectedType.Name + alias + "_" + memberAS.Name;
            }


            return
                (createAlias
                ? (insertNullValidation ? "COALESCE(" : string.Empty) + "SUM(" + fieldFunction + ")" + (insertNullValidation ? ", 0)" : string.Empty) + " AS " + customAlias
                : (insertNullValidation ? "COALESCE(" : string.Empty) + "SUM(" + fieldFunction + ")" + (insertNullValidation ? ", 0)" : string.Empty));
        }

        /// <summary>
        /// Conditional sum: through iif, each row contributes the column when condition holds and 0
        /// otherwise, so the total covers only matching rows. Unlike getSum, exactly one of
        /// memberExpression or field is required.
        /// </summary>
        public static string getSumIff<T>(Expression<Func<T>> aliasField, string condition, Expression<Func<T>> memberExpression = null, string alias = null, string field = "", bool insertNullValidation = true, string customAlias = "", bool createAlias = true)
        {
            string fieldFunction = string.Empty;

            //Os parametros memberExpression e field são opcionais, porém tem que ter umas dos dois
            if (memberExpression != null && string.IsNullOrEmpty(field))
            {
                var member = ((MemberExpression)memberExpression.Body).Member;
                fieldFunction = member.ReflectedType.Name + alias + "." + member.Name;
            }
            else if (memberExpression == null && !string.IsNullOrEmpty(field))
                fieldFunction = field;
            else
                throw new Exception("Erro ao construir a função SUM");

            if (customAlias.isEmpty())
            {
                var memberAS = ((MemberExpression)aliasField.Body).Member;
                customAlias = memberAS.ReflectedType.Name + alias + "_" + memberAS.Name;
            }


            // With condition Order.Status = 1 on Order.Total and no alias, the text is
            // COALESCE(SUM(IIF(Order.Status = 1, Order.Total, 0)), 0) AS Order_Total.
            return
                (createAlias
                ? (insertNullValidation ? "COALESCE(" : string.Empty) + "SUM(" + iif(condition, fieldFunction, "0") + ")" + (insertNullValidation ? ", 0)" : string.Empty) + " AS " + customAlias
                : (insertNullValidation ? "COALESCE(" : string.Empty) + "SUM(" + iif(condition, fieldFunction, "0") + ")" + (insertNullValidation ? ", 0)" : string.Empty));
        }

        /// <summary>
        /// COUNT of the non-NULL values of the column or raw field, always with an AS name. There
        /// is no COALESCE here because COUNT already returns 0 when there are no rows.
        /// </summary>
        public static string getCount<T>(Expression<Func<T>> aliasField, Expression<Func<T>> memberExpression = null, string alias = null, string field = "", string customAlias = "")
        {
            string fieldFunction = string.Empty;

            //Os parametros memberExpression e field são opcionais, porém tem que ter umas dos dois
            if (memberExpression != null && string.IsNullOrEmpty(field))
            {
                var member = ((MemberExpression)memberExpression.Body).Member;
                fieldFunction = member.ReflectedType.Name + alias + "." + member.Name;
            }
            else if (memberExpression == null && !string.IsNullOrEmpty(field))
                fieldFunction = field;
            else
                throw new Exception("Erro ao construir a função COUNT");

            if (customAlias.isEmpty())
            {
                var memberAS = ((MemberExpression)aliasField.Body).Member;
                customAlias = memberAS.ReflectedType.Name + alias + "_" + memberAS.Name;
            }



            return "COUNT(" + fieldFunction + ") AS " + customAlias;
        }

        /// <summary>
        /// Counts distinct non-NULL values; the input rules are the same as in getCount.
        /// </summary>
        public static string getCountDistinct<T>(Expression<Func<T>> aliasField, Expression<Func<T>> memberExpression = null, string alias = null, string field = "", string customAlias = "")
        {
            string fieldFunction = string.Empty;

            //Os parametros memberExpression e field são opcionais, porém tem que ter umas dos dois
            if (memberExpression != null && string.IsNullOrEmpty(field))
            {
                var member = ((MemberExpression)memberExpression.Body).Member;
                fieldFunction = member.ReflectedType.Name + alias + "." + member.Name;
            }
            else if (memberExpression == null && !string.IsNullOrEmpty(field))
                fieldFunction = field;
            else
                throw new Exception("Erro ao construir a função COUNT DISTINCT");

            if (customAlias.isEmpty())
            {
                var memberAS = ((MemberExpression)aliasField.Body).Member;
                customAlias = memberAS.ReflectedType.Name + alias + "_" + memberAS.Name;
            }


            return "COUNT(DISTINCT " + fieldFunction + ") AS " + customAlias;
        }

        /// <summary>
        /// Distinct count over the rows where condition holds: CASE WHEN without ELSE gives NULL
        /// for the other rows, and COUNT ignores NULLs. condition is inserted as written, so it
        /// must hold an expression for the fragment to parse.
        /// </summary>
        public static string getCountDistinctWhen<T>(Expression<Func<T>> aliasField, Expression<Func<T>> memberExpression = null, string alias = null, string condition = "", string field = "", string customAlias = "")
        {
            string fieldFunction = string.Empty;

            //Os parametros memberExpression e field são opcionais, porém tem que ter umas dos dois
            if (memberExpression != null && string.IsNullOrEmpty(field))
            {
                var member = ((MemberExpression)memberExpression.Body).Member;
                fieldFunction = member.ReflectedType.Name + alias + "." + member.Name;
            }
            else if (memberExpression == null && !string.IsNullOrEmpty(field))
                fieldFunction = field;
            else
                throw new Exception("Erro ao construir a função COUNT DISTINCT");

            if (customAlias.isEmpty())
            {
                var memberAS = ((MemberExpression)aliasField.Body).Member;
                customAlias = memberAS.ReflectedType.Name + alias + "_" + memberAS.Name;
            }


            return "COUNT(DISTINCT CASE WHEN " + condition + " THEN " + fieldFunction + " END) AS " + customAlias;
        }

        /// <summary>
        /// REPLACE over the column or raw field. find and replace become SQL string literals, and
        /// the AS name always comes from aliasField because this method has no customAlias.
        /// </summary>
        public static string replace<T>(string find, string replace, Expression<Func<T>> aliasField, Expression<Func<T>> memberExpression = null, string alias = null, string field = "", bool createAlias = true)
        {
            string fieldFunction = string.Empty;

            //Os parametros memberExpression e field são opcionais, porém tem que ter umas dos dois
            if (memberExpression != null && string.IsNullOrEmpty(field))
            {
                var member = ((MemberExpression)memberExpression.Body).Member;
                fieldFunction = member.ReflectedType.Name + alias + "." + member.Name;
            }
            else if (memberExpression == null && !string.IsNullOrEmpty(field))
                fieldFunction = field;
            else
                throw new Exception("Erro ao construir a função REPLACE");

            var memberAS = ((MemberExpression)aliasField.Body).Member;

            // Doubling each single quote keeps the text inside the literal, so O'Neil is written
            // as 'O''Neil'; null is treated as an empty string.
            string safeFind = (find ?? string.Empty).Replace("'", "''");
            string safeReplace = (replace ?? string.Empty).Replace("'", "''");

            return (createAlias ? "REPLACE(" + fieldFunction + ",'" + safeFind + "', '" + safeReplace + "') AS " + memberAS.ReflectedType.Name + alias + "_" + memberAS.Name
                                : "REPLACE(" + fieldFunction + ",'" + safeFind + "', '" + safeReplace + "')");
        }

        /// <summary>
        /// Plain text template for SQL Server IIF. The arguments are not quoted, so each must
        /// already be a valid SQL expression.
        /// </summary>
        public static string iif(string condition, string returnIfTrue, string returnIfFalse)
        {
            return "IIF(" + condition + ", " + returnIfTrue + ", " + returnIfFalse + ")";
        }

        /// <summary>
        /// CAST to BIGINT makes the query fail when any value cannot convert; tryParseBigInt below
        /// yields NULL for such values instead.
        /// </summary>
        public static string castBigInt<T>(Expression<Func<T>> memberExpression, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;

            return "CAST(" + member.ReflectedType.Name + alias + "." + member.Name + " AS BIGINT)";
        }

        /// <summary>
        /// TRY_PARSE takes string input and returns NULL for text that does not parse as BIGINT, so
        /// the query keeps running.
        /// </summary>
        public static string tryParseBigInt<T>(Expression<Func<T>> memberExpression, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;

            return "TRY_PARSE(" + member.ReflectedType.Name + alias + "." + member.Name + " AS BIGINT)";
        }

        /// <summary>
        /// SQL SUBSTRING counts from 1, so indexInicial is 1-based: indexInicial 1 with length 3
        /// takes the first three characters.
        /// </summary>
        public static string substring<T>(Expression<Func<T>> memberExpression, int indexInicial, int length, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;

            return string.Format("SUBSTRING({0}{1}.{2}, {3}, {4})", member.ReflectedType.Name, alias, member.Name, indexInicial, length);
        }

        /// <summary>
        /// Conditional count: IIF gives the column when condition holds and NULL otherwise, and
        /// COUNT skips NULLs. Only matching rows with a non-NULL value are counted.
        /// </summary>
        public static string getCountIff<T>(Expression<Func<T>> aliasField, string condition, Expression<Func<T>> memberExpression = null, string alias = null, string field = "", bool insertNullValidation = true, string customAlias = "", bool createAlias = true)
        {
            string fieldFunction = string.Empty;

            //Os parametros memberExpression e field são opcionais, porém tem que ter umas dos dois
            if (memberExpression != null && string.IsNullOrEmpty(field))
            {
                var member = ((MemberExpression)memberExpression.Body).Member;
                fieldFunction = member.ReflectedType.Name + alias + "." + member.Name;
            }
            else if (memberExpression == null && !string.IsNullOrEmpty(field))
                fieldFunction = field;
            else
                throw new Exception("Erro ao construir a função COUNT");

            if (customAlias.isEmpty())
            {
                var memberAS = ((MemberExpression)aliasField.Body).Member;
                customAlias = memberAS.ReflectedType.Name + alias + "_" + memberAS.Name;
            }


            // The closing parenthesis of COUNT travels in the "NULL)" argument, giving for example
            // COUNT(IIF(cond, Order.Id, NULL)) AS Order_Id.
            return (createAlias
                ? "COUNT(" + iif(condition, (fieldFunction == null ? "" : fieldFunction), "NULL)") + " AS " + customAlias
                : "COUNT(" + iif(condition, (fieldFunction == null ? "" : fieldFunction), "NULL)"));
        }
    }
}
