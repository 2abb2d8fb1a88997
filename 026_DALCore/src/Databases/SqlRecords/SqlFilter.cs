/*
 * Builds SQL Server condition fragments as plain strings from lambdas that point at a property or
 * field, such as () => order.Total. Most methods cast the lambda body to a member access and
 * derive two names from it. The column is the reflected type name plus alias, a dot and the member
 * name. The placeholder is "@" plus type name, alias, aliasParameter, "_" and member name. The
 * caller must use type name plus alias as the table alias in its query and bind values under the
 * names that get returns. List filters write their values into the SQL text, with string entries
 * passed through escapeSqlString. Every method is static and keeps no state, so calls can come in
 * any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Util.Extensions;

namespace DALCore.Databases.SqlRecords
{
    public partial class SqlFilter
    {
        /// <summary>
        /// Doubles every single quote so a value can sit between single quotes in the SQL text. A
        /// null value returns null, which the callers' concatenation then writes as nothing. It is
        /// applied to string list entries, likeAll values and characters to strip, but not to GUID
        /// or integer lists, whose text holds no quotes.
        /// </summary>
        private static string escapeSqlString(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Parameter name with no alias. With SqlField and SqlFilter both imported (using static),
        /// a one-argument get is this one, while get with an alias is SqlField.get.
        /// </summary>
        public static string get<T>(Expression<Func<T>> memberExpression) => get(memberExpression, null, null);

        public static string get<T>
            (Expression<Func<T>> memberExpression, string alias = null, string aliasParameter = null)
        {
            // The cast throws InvalidCastException when the lambda body is not a direct member
            // access, such as a method call or a converted value. The LambdaExpression overloads
            // at the end report the same case through getMemberInfo as ArgumentException instead.
            var member = ((MemberExpression)memberExpression.Body).Member;

            return "@" + member.ReflectedType.Name + alias + aliasParameter + "_" + member.Name;
        }

        public static string equal<T>
            (Expression<Func<T>> memberExpression, 
            string alias = null,
            string aliasParameter = null,
            bool ignoreAcentos = false,
            List<string> removeCaracteres = null,
            bool convertUpperCase = false)
        {
            // The collation text is placed after the column expression. With convertUpperCase it
            // therefore ends up inside the UPPER parentheses.
            var method = ignoreAcentos
                            ? " COLLATE sql_latin1_general_cp1251_ci_as "
                            : string.Empty;


            var replaceCharacter1 = string.Empty;
            var replaceCharacter2 = string.Empty;

            // Each character to strip adds one "REPLACE(" opening and one ", 'c', '')" tail, so
            // the two halves nest around the column. For [".", "-"] and column Customer.Code the
            // result is REPLACE(REPLACE(Customer.Code, '.', ''), '-', ''), which removes dots
            // first and then dashes. A null or empty list leaves the column bare.
            if (removeCaracteres != null && removeCaracteres.Any())
            {
                foreach (var removeCaracteres1 in removeCaracteres)
                {
                    replaceCharacter1 += "REPLACE(";
                    replaceCharacter2 += ", '" + escapeSqlString(removeCaracteres1) + "', '')";
                }
            }

            var member = ((MemberExpression)memberExpression.Body).Member;
            // The qualifier is the reflected type name plus alias, e.g. "Order2.Total" for alias
            // "2". The query that receives this fragment must give a table that exact alias.
            var field = member.ReflectedType.Name + alias + "." + member.Name;

            // With convertUpperCase, one strip character "." and ignoreAcentos false, member
            // Customer.Name gives "UPPER(REPLACE(Customer.Name, '.', '')) = @Customer_Name".
            if (convertUpperCase)
                return "UPPER(" + replaceCharacter1 + field + replaceCharacter2 + method +
                       ") = @" + member.ReflectedType.Name + alias + aliasParameter + "_" + member.Name;
            else
                return replaceCharacter1 + field + replaceCharacter2 + method +
                       " = @" + member.ReflectedType.Name + alias + aliasParameter + "_" + member.Name;
        }

        /// <summary>
        /// Matches rows where the column and the bound value share at least one set bit. A column
        /// of 6 with a bound 4 gives (6 &amp; 4) = 4 &gt; 0 and matches. The same column with a
        /// bound 1 gives 0 and does not match. A bound 0 never matches.
        /// </summary>
        public static string checkBitwise <T>(Expression<Func<T>> memberExpression, string alias = null, string aliasParameter = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            var field = member.ReflectedType.Name + alias + "." + member.Name;
            return "(" + field + " & @" + member.ReflectedType.Name + alias + aliasParameter + "_" + member.Name + ") > 0";
        }

        /// <summary>
        /// CAST AS DATE drops the time of day from the column side only. The bound value is
        /// compared as given.
        /// </summary>
        public static string equalOnlyDate<T>
            (Expression<Func<T>> memberExpression, string alias = null, string aliasParameter = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return "CAST(" + member.ReflectedType.Name + alias + "." + member.Name +
                   " AS DATE) = @" + member.ReflectedType.Name + alias + aliasParameter + "_" + member.Name;
        }

        /// <summary>
        /// Applies the same date truncation as equalOnlyDate, using &lt;&gt;. Rows whose column is
        /// NULL give an unknown result and are not returned.
        /// </summary>
        public static string notEqualOnlyDate<T>
            (Expression<Func<T>> memberExpression, string alias = null, string aliasParameter = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return "CAST(" + member.ReflectedType.Name + alias + "." + member.Name +
                   " AS DATE) <> @" + member.ReflectedType.Name + alias + aliasParameter + "_" + member.Name;
        }

        /// <summary>
        /// CAST AS Time keeps only the column's time of day, so rows from any date can match on
        /// clock time alone.
        /// </summary>
        public static string equalOnlyTime<T>
            (Expression<Func<T>> memberExpression, string alias = null, string aliasParameter = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return "CAST(" + member.ReflectedType.Name + alias + "." + member.Name +
                   " AS Time) = @" + member.ReflectedType.Name + alias + aliasParameter + "_" + member.Name;
        }

        /// <summary>
        /// Paired with lessEqualOnlyTime, this bounds a time-of-day window that applies on every
        /// date. The two calls need different aliasParameter values so their placeholders differ.
        /// </summary>
        public static string greaterEqualOnlyTime<T>
            (Expression<Func<T>> memberExpression, string alias = null, string aliasParameter = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return "CAST(" + member.ReflectedType.Name + alias + "." + member.Name +
                   " AS Time) >= @" + member.ReflectedType.Name + alias + aliasParameter + "_" + member.Name;
        }

        public static string lessEqualOnlyTime<T>
            (Expression<Func<T>> memberExpression, string alias = null, string aliasParameter = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return "CAST(" + member.ReflectedType.Name + alias + "." + member.Name +
                   " AS Time) <= @" + member.ReflectedType.Name + alias + aliasParameter + "_" + member.Name;
        }

        /// <summary>
        /// MONTH returns 1 to 12, so the bound value is a month number and rows from every year
        /// match.
        /// </summary>
        public static string monthEqual<T>
            (Expression<Func<T>> memberExpression, string alias = null, string aliasParameter = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return "MONTH(" + member.ReflectedType.Name + alias + "." + member.Name +
                   ") = @" + member.ReflectedType.Name + alias + aliasParameter + "_" + member.Name;
        }

        /// <summary>
        /// DAY returns the day of the month, 1 to 31, so rows from every month and year match.
        /// </summary>
        public static string dayEqual<T>
            (Expression<Func<T>> memberExpression, string alias = null, string aliasParameter = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return "DAY(" + member.ReflectedType.Name + alias + "." + member.Name +
                   ") = @" + member.ReflectedType.Name + alias + aliasParameter + "_" + member.Name;
        }

        /// <summary>
        /// As with any &lt;&gt; comparison, rows whose column is NULL are not returned.
        /// </summary>
        public static string notEqual<T>
            (Expression<Func<T>> memberExpression, string alias = null, string aliasParameter = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.ReflectedType.Name + alias + "." + member.Name +
                " <> @" + member.ReflectedType.Name + alias + aliasParameter + "_" + member.Name;
        }

        /// <summary>
        /// Takes no aliasParameter. The placeholder is always "@" + type + alias + "_" + member, so
        /// two conditions on one column built here share one parameter name.
        /// </summary>
        public static string upperEqual<T>(Expression<Func<T>> memberExpression, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return "UPPER(" + member.ReflectedType.Name + alias + "." + member.Name +
                ") = @" + member.ReflectedType.Name + alias + "_" + member.Name;
        }

        /// <summary>
        /// The text starts with a space. Like upperEqual, it takes no aliasParameter. The COLLATE
        /// clause applies to the column before the comparison.
        /// </summary>
        public static string collateEqual<T>(Expression<Func<T>> memberExpression, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return " " + member.ReflectedType.Name + alias + "." + member.Name +
                " COLLATE sql_latin1_general_cp1251_ci_as = @" + member.ReflectedType.Name + alias + "_" + member.Name;
        }
        public static string upperEqualOnlyField<T>(Expression<Func<T>> memberExpression, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return "UPPER(" + member.Name +
                   ") = " + "@" + member.ReflectedType.Name + alias + "_" + member.Name;
        }

        /// <summary>
        /// Paired with lessEqual on the same column, distinct aliasParameter values such as "From"
        /// and "To" keep the two placeholders apart. between does the same with its IN and FN
        /// suffixes.
        /// </summary>
        public static string greaterEqual<T>
            (Expression<Func<T>> memberExpression, string alias = null, string aliasParameter = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.ReflectedType.Name + alias + "." + member.Name + " >= " +
                   "@" + member.ReflectedType.Name + alias + aliasParameter + "_" + member.Name;
        }

        /// <summary>
        /// The column is truncated to its date. A bound value of the 5th at midnight keeps every
        /// row dated the 5th or later, whatever its time.
        /// </summary>
        public static string greaterEqualOnlyDate<T>
            (Expression<Func<T>> memberExpression, string alias = null, string aliasParameter = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return "CAST(" + member.ReflectedType.Name + alias + "." + member.Name + " AS DATE) >= " +
                   "@" + member.ReflectedType.Name + alias + aliasParameter + "_" + member.Name;
        }

        public static string greater<T>
            (Expression<Func<T>> memberExpression, string alias = null, string aliasParameter = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.ReflectedType.Name + alias + "." + member.Name + " > " +
                "@" + member.ReflectedType.Name + alias + aliasParameter + "_" + member.Name;
        }

        /// <summary>
        /// YEAR returns a whole year number. For a bound value N, rows from year N+1 on match and
        /// no row from year N does.
        /// </summary>
        public static string yearGreater<T>
            (Expression<Func<T>> memberExpression, string alias = null, string aliasParameter = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return "YEAR(" + member.ReflectedType.Name + alias + "." + member.Name + ") > " +
                "@" + member.ReflectedType.Name + alias + aliasParameter + "_" + member.Name;
        }

        public static string yearBetween<T>(Expression<Func<T>> memberExpression,
            string alias = null, string aliasForDataIN = "IN", string aliasForDataFN = "FN")
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return "YEAR(" + member.ReflectedType.Name + alias + "." + member.Name + ") BETWEEN " + "@"
                   + member.ReflectedType.Name + alias + aliasForDataIN + "_" + member.Name + " AND "
                   + "@" + member.ReflectedType.Name + alias + aliasForDataFN + "_" + member.Name;
        }

        public static string yearEqual<T>(Expression<Func<T>> memberExpression, string alias = null, string aliasParameter = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return "YEAR(" + member.ReflectedType.Name + alias + "." + member.Name + ") = " +
                   "@" + member.ReflectedType.Name + alias + aliasParameter + "_" + member.Name;
        }

        public static string lessEqual<T>
            (Expression<Func<T>> memberExpression, string alias = null, string aliasParameter = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.ReflectedType.Name + alias + "." + member.Name + " <= " +
                   "@" + member.ReflectedType.Name + alias + aliasParameter + "_" + member.Name;
        }

        /// <summary>
        /// The column is truncated to its date, so every row of the bound day is included, even
        /// those with times after midnight.
        /// </summary>
        public static string lessEqualOnlyDate<T>
            (Expression<Func<T>> memberExpression, string alias = null, string aliasParameter = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return "CAST(" + member.ReflectedType.Name + alias + "." + member.Name + " AS DATE) <= " +
                   "@" + member.ReflectedType.Name + alias + aliasParameter + "_" + member.Name;
        }

        /// <summary>
        /// Unlike the other generic comparisons, this takes no aliasParameter. Its placeholder is
        /// "@" + type + alias + "_" + member.
        /// </summary>
        public static string less<T>(Expression<Func<T>> memberExpression, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.ReflectedType.Name + alias + "." + member.Name + " < " +
                   "@" + member.ReflectedType.Name + alias + "_" + member.Name;
        }

        public static string lessOnlyField<T>(Expression<Func<T>> memberExpression, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.Name + " < " +
                   "@" + member.ReflectedType.Name + alias + "_" + member.Name;
        }

        public static string equalOnlyField<T>(Expression<Func<T>> memberExpression, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.Name + " = " +
                   "@" + member.ReflectedType.Name + alias + "_" + member.Name;
        }

        /// <summary>
        /// The list values are written into the SQL text through the join extension with ", "
        /// between them, not bound as parameters.
        /// </summary>
        public static string inIntOnlyField<T>(Expression<Func<T>> memberExpression, List<int> listIn, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.Name + " IN (" + listIn.join(", ") + ")";
        }

        /// <summary>
        /// Each GUID is written by Guid.ToString in its hyphenated form and wrapped in single
        /// quotes. A call with two arguments resolves to this overload, because C# prefers the
        /// candidate that needs no default parameter values. The overload further down that takes
        /// alias builds the same text.
        /// </summary>
        public static string inForGuidOnlyField<T>(Expression<Func<T>> memberExpression, List<Guid> listIn)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.Name + " IN (" + listIn.Select(i => "'" + i.ToString() + "'").join(", ") + ")";
        }

        public static string greaterEqualOnlyField<T>(Expression<Func<T>> memberExpression, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.Name + " >= " +
                   "@" + member.ReflectedType.Name + alias + "_" + member.Name;
        }

        public static string greaterOnlyField<T>(Expression<Func<T>> memberExpression, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.Name + " > " +
                   "@" + member.ReflectedType.Name + alias + "_" + member.Name;
        }

        public static string lessEqualOnlyField<T>(Expression<Func<T>> memberExpression, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.Name + " <= " +
                   "@" + member.ReflectedType.Name + alias + "_" + member.Name;
        }

        /// <summary>
        /// start and num_chars are written in as numbers. SQL SUBSTRING counts from 1, so start 1
        /// with num_chars 3 compares the first three characters of the bare column with "@" + type
        /// + alias + "_" + member.
        /// </summary>
        public static string subStringEqualOnlyField<T>(Expression<Func<T>> memberExpression, int start, int num_chars, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return string.Format("SUBSTRING({0}, {1}, {2}) = @{3}{4}_{5}", member.Name, start, num_chars, member.ReflectedType.Name, alias, member.Name);
        }

        public static string notEqualOnlyField<T>(Expression<Func<T>> memberExpression, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.Name + " <> " +
                   "@" + member.ReflectedType.Name + alias + "_" + member.Name;
        }

        public static string subStringNotEqual<T>(Expression<Func<T>> memberExpression, int start, int num_chars, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;

            return string.Format("SUBSTRING({0}{1}.{2}, {3}, {4}) <> @{5}{6}_{7}",
                member.ReflectedType.Name, alias, member.Name, start, num_chars,
                member.ReflectedType.Name, alias, member.Name);
        }

        /// <summary>
        /// Produces a select-list item, not a condition. For a null alias it gives
        /// "MAX(Order.Total) AS Order_Total", so the result column is named like a placeholder
        /// without its "@".
        /// </summary>
        public static string maxOnlyField<T>(Expression<Func<T>> memberExpression, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return "MAX(" + member.ReflectedType.Name + alias + "." + member.Name + ") AS " +
                   member.ReflectedType.Name + alias + "_" + member.Name;
        }

        public static string between<T>
            (Expression<Func<T>> memberExpression, string alias = null, string aliasForDataIN = "IN", string aliasForDataFN = "FN")
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.ReflectedType.Name + alias + "." + member.Name + " BETWEEN " + "@"
                   + member.ReflectedType.Name + alias + aliasForDataIN + "_" + member.Name + " AND "
                   + "@" + member.ReflectedType.Name + alias + aliasForDataFN + "_" + member.Name;
        }

        /// <summary>
        /// The column is truncated to a date, so the whole final day falls inside the range, at any
        /// time of day.
        /// </summary>
        public static string betweenOnlyDate<T>
           (Expression<Func<T>> memberExpression, string alias = null, string aliasForDataIN = "IN", string aliasForDataFN = "FN")
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return "CAST(" + member.ReflectedType.Name + alias + "." + member.Name + " AS DATE) BETWEEN " + "@"
                  + member.ReflectedType.Name + alias + aliasForDataIN + "_" + member.Name + " AND "
                  + "@" + member.ReflectedType.Name + alias + aliasForDataFN + "_" + member.Name;
        }

        public static string isNull<T>
            (Expression<Func<T>> memberExpression, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.ReflectedType.Name + alias + "." + member.Name + " IS NULL";
        }

        /// <summary>
        /// ISNUMERIC returns 1 for any text SQL Server can convert to some numeric type. This
        /// includes forms such as currency symbols and scientific notation, not just digits.
        /// </summary>
        public static string isNumeric<T>
           (Expression<Func<T>> memberExpression, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return "ISNUMERIC(" + member.ReflectedType.Name + alias + "." + member.Name + ") = 1";
        }

        /// <summary>
        /// The length limit is written straight into the SQL as a number. LEN ignores trailing
        /// spaces, so "ab  " counts as 2.
        /// </summary>
        public static string lenLess<T>
            (Expression<Func<T>> memberExpression, int maxLenght, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return $"LEN({member.ReflectedType.Name}{alias}.{member.Name}) < {maxLenght}";
        }

        public static string lenGreater<T>
            (Expression<Func<T>> memberExpression, int maxLenght, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return $"LEN({member.ReflectedType.Name}{alias}.{member.Name}) > {maxLenght}";
        }

        public static string lenEqual<T>
            (Expression<Func<T>> memberExpression, int maxLenght, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return $"LEN({member.ReflectedType.Name}{alias}.{member.Name}) = {maxLenght}";
        }

        public static string isNotNull<T>
            (Expression<Func<T>> memberExpression, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.ReflectedType.Name + alias + "." + member.Name + " IS NOT NULL";
        }

        /// <summary>
        /// Each entry has its quotes doubled and is wrapped in single quotes, so it's becomes
        /// 'it''s'. A null entry becomes the empty literal '' rather than NULL.
        /// </summary>
        public static string inForString<T>
            (Expression<Func<T>> memberExpression, List<string> listIn, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.ReflectedType.Name + alias + "." + member.Name + " IN (" +
                   listIn.Select(i => "'" + escapeSqlString(i) + "'").join(", ") + ")";
        }

        public static string inForStringOnlyField<T>
            (Expression<Func<T>> memberExpression, List<string> listIn, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.Name + " IN (" +
                   listIn.Select(i => "'" + escapeSqlString(i) + "'").join(", ") + ")";
        }

        /// <summary>
        /// With NOT IN, rows whose column is NULL are not returned.
        /// </summary>
        public static string notInForString<T>
            (Expression<Func<T>> memberExpression, List<string> listIn, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.ReflectedType.Name + alias + "." + member.Name + " NOT IN (" +
                   listIn.Select(i => "'" + escapeSqlString(i) + "'").join(", ") + ")";
        }

        /// <summary>
        /// The column is converted to varchar with style 25 and compared as text with the quoted
        /// entries. Each list string must be written in that same text form to match.
        /// </summary>
        public static string inForDateTimeWithMilliseconds<T>
            (Expression<Func<T>> memberExpression, List<string> listIn, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return "CONVERT(varchar, " + member.ReflectedType.Name + alias + "." + member.Name + ", 25) IN (" +
                   listIn.Select(i => "'" + escapeSqlString(i) + "'").join(", ") + ")";
        }

        /// <summary>
        /// Both sides are reduced to dates: the column by CAST, and each list entry by
        /// DateTime.Date before toNfeDate formats it into the quoted literal.
        /// </summary>
        public static string inForDate<T>
            (Expression<Func<T>> memberExpression, List<DateTime> listIn, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return "CAST(" + member.ReflectedType.Name + alias + "." + member.Name + " AS DATE) IN (" +
                   listIn.Select(i => "'" + i.Date.toNfeDate() + "'").join(", ") + ")";
        }

        public static string inForGuid<T>
            (Expression<Func<T>> memberExpression, List<Guid> listIn, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.ReflectedType.Name + alias + "." + member.Name + " IN (" +
                   listIn.Select(i => "'" + i.ToString() + "'").join(", ") + ")";
        }

        /// <summary>
        /// Builds the same text as the List overload above. A List argument binds to the List
        /// version because that type is the more specific match.
        /// </summary>
        public static string inForGuid<T>
            (Expression<Func<T>> memberExpression, IEnumerable<Guid> listIn, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.ReflectedType.Name + alias + "." + member.Name + " IN (" +
                   listIn.Select(i => "'" + i.ToString() + "'").join(", ") + ")";
        }

        public static string notInForGuid<T>
            (Expression<Func<T>> memberExpression, List<Guid> listIn, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.ReflectedType.Name + alias + "." + member.Name + " NOT IN (" +
                   listIn.Select(i => "'" + i.ToString() + "'").join(", ") + ")";
        }

        public static string inForGuidOnlyField<T>
            (Expression<Func<T>> memberExpression, List<Guid> listIn, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.Name + " IN (" +
                   listIn.Select(i => "'" + i.ToString() + "'").join(", ") + ")";
        }

        public static string inForInt<T>
            (Expression<Func<T>> memberExpression, List<int> listIn, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.ReflectedType.Name + alias + "." + member.Name + " IN (" + listIn.join(", ") + ")";
        }

        public static string inForInt<T>
            (Expression<Func<T>> memberExpression, IEnumerable<int> listIn, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.ReflectedType.Name + alias + "." + member.Name + " IN (" + listIn.join(", ") + ")";
        }

        public static string inForIntOnlyField<T>
            (Expression<Func<T>> memberExpression, List<int> listIn, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.Name + " IN (" + listIn.join(", ") + ")";
        }

        public static string notInForInt<T>
            (Expression<Func<T>> memberExpression, List<int> listIn, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.ReflectedType.Name + alias + "." + member.Name + " NOT IN (" + listIn.join(", ") + ")";
        }

        /// <summary>
        /// Here aliasParameter is appended to the column name itself, not to a placeholder, since
        /// the values are written inline. Member Code with aliasParameter "2" gives "Code2 NOT IN
        /// (...)".
        /// </summary>
        public static string notInForIntOnlyField<T>(Expression<Func<T>> memberExpression, List<int> listIn, string aliasParameter = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.Name + aliasParameter + " NOT IN (" + listIn.join(", ") + ")";
        }

        /// <summary>
        /// The pattern is bound as a parameter, so any % or _ wildcards belong in the bound value.
        /// A non-empty field replaces the column text, but the placeholder is still named after the
        /// member.
        /// </summary>
        public static string like<T>
        (
            Expression<Func<T>> memberExpression,
            string alias = null,
            string aliasParameter = null,
            string field = "",
            bool ignoreAcentos = false,
            List<string> removeCaracteres = null,
            bool convertUpperCase = false
        )
        {
            var member = ((MemberExpression)memberExpression.Body).Member;

            var fieldFinale = string.Empty;
            var method = ignoreAcentos ? " COLLATE SQL_LATIN1_GENERAL_CP1251_CI_AS " : string.Empty;

            // Field "P.FullName" with member Customer.Name and no other options gives "P.FullName
            // LIKE @Customer_Name".
            if (!string.IsNullOrEmpty(field))
                fieldFinale = field;
            else
                fieldFinale = member.ReflectedType.Name + alias + "." + member.Name;

            //Remover pontuações (.,-/), etc das consultas por filtro
            var replaceCharacter1 = string.Empty;
            var replaceCharacter2 = string.Empty;

            // Builds the same nested REPLACE pair as equal, one level per character to strip.
            if (removeCaracteres != null && removeCaracteres.Any())
            {
                foreach (var removeCaracteres1 in removeCaracteres)
                {
                    replaceCharacter1 += "REPLACE(";
                    replaceCharacter2 += ", '" + escapeSqlString(removeCaracteres1) + "', '')";
                }
            }

            // With convertUpperCase and ignoreAcentos, the collation sits inside UPPER after the
            // REPLACE chain. The result looks like "UPPER(Customer.Name COLLATE ... ) LIKE
            // @Customer_Name".
            if (convertUpperCase)
                return "UPPER(" + replaceCharacter1 + fieldFinale + replaceCharacter2 + method + ") LIKE " + "@" + member.ReflectedType.Name + alias
                   + aliasParameter + "_" + member.Name;
            else
                return replaceCharacter1 + fieldFinale + replaceCharacter2 + method + " LIKE " + "@" + member.ReflectedType.Name + alias
                   + aliasParameter + "_" + member.Name;
        }

        /// <summary>
        /// likeAll without saying how accents count: accents are ignored, as in a name search.
        /// </summary>
        public static string likeAll<T>(Expression<Func<T>> memberExpression, List<string> listVal) => likeAll(memberExpression, listVal, true);

        /// <summary>
        /// Builds one parenthesised LIKE condition for each entry in listVal, with the value
        /// written inline as '%value%'. The conditions are joined by AND when useAnd is true and by
        /// OR otherwise. An empty listVal returns an empty string.
        /// </summary>
        public static string likeAll<T>
        (
             Expression<Func<T>> memberExpression,
             List<string> listVal,
             bool ignoreAcentos,
             string alias = null,
             string field = "",
             List<string> removeCaracteres = null,
             bool useAnd = true,
             bool addCommaToField = false
        )
        {
            var sql = string.Empty;

            // definir se o método do sqlFilter vai ser aplicado com o AND ou OR
            var aplicarMetodoAnd = useAnd ? "AND" : "OR";

            var fieldFinale = string.Empty;
            // The member is read only when field is empty. When a field is given, the expression
            // body is never cast and need not be a member access.
            if (!string.IsNullOrEmpty(field))
                fieldFinale = field;
            else
            {
                var member = ((MemberExpression)memberExpression.Body).Member;
                fieldFinale = member.ReflectedType.Name + alias + "." + member.Name;
            }

            //Remover pontuações (.,-/), etc das consultas por filtro
            var replaceCharacter1 = string.Empty;
            var replaceCharacter2 = string.Empty;

            if (removeCaracteres != null && removeCaracteres.Any())
            {
                foreach (var removeCaracteres1 in removeCaracteres)
                {
                    replaceCharacter1 += "REPLACE(";
                    replaceCharacter2 += ", '" + escapeSqlString(removeCaracteres1) + "', '')";
                }
            }

            var aplicarMetodoIgnoraAcentos = ignoreAcentos
                                              ? " COLLATE SQL_LATIN1_GENERAL_CP1251_CI_AS "
                                              : string.Empty;

            foreach (var val in listVal)
            {
                var campoComMetodoAplicado = replaceCharacter1 + fieldFinale + replaceCharacter2;

                // Surrounds the field text with commas before matching. A value written as ",x,"
                // can then match the first or last item of a comma-separated field as well as the
                // middle ones.
                if (addCommaToField)
                    campoComMetodoAplicado = "',' + " + campoComMetodoAplicado + " + ','";

                // The collation follows the comma concatenation, so it applies to the whole built
                // string.
                campoComMetodoAplicado += aplicarMetodoIgnoraAcentos;

                // Esta cláusula tem que ficar sempre com parenteses ou dá erro no sql
                if (string.IsNullOrEmpty(sql))
                {
                    // For listVal ["ana", "silva"], field "P.Name", removeCaracteres ["."] and
                    // useAnd true, this gives "(REPLACE(P.Name, '.', '') LIKE '%ana%') AND
                    // (REPLACE(P.Name, '.', '') LIKE '%silva%')". sql is non-empty after the first
                    // entry, so only later entries get the connector.
                    sql += "(" + campoComMetodoAplicado + " LIKE '%" + escapeSqlString(val) + "%'" + ")";
                }
                else
                    sql += " " + aplicarMetodoAnd + " (" + campoComMetodoAplicado + " LIKE '%" + escapeSqlString(val) + "%'" + ")";
            }

            return sql;
        }

        /// <summary>
        /// TRY_PARSE yields NULL instead of an error when the text does not parse. The condition
        /// therefore keeps only rows whose column reads as a BIGINT.
        /// </summary>
        public static string tryParseBigInt<T>(Expression<Func<T>> memberExpression, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return "TRY_PARSE(" + member.ReflectedType.Name + alias + "." + member.Name + " AS BIGINT) IS NOT NULL";
        }

        /// <summary>
        /// Compares two columns with no parameter. One alias qualifies both sides, so both members
        /// must be reached through the same table alias.
        /// </summary>
        public static string greaterOrEqualsThanField<T>
            (Expression<Func<T>> firstMemberExpression, Expression<Func<T>> secondMemberExpression, string alias = null)
        {
            var firstMember = ((MemberExpression)firstMemberExpression.Body).Member;
            var secondMember = ((MemberExpression)secondMemberExpression.Body).Member;
            return firstMember.ReflectedType.Name + alias + "." + firstMember.Name + " >= " +
                secondMember.ReflectedType.Name + alias + "." + secondMember.Name;
        }

        public static string lessThanField<T>
            (Expression<Func<T>> firstMemberExpression, Expression<Func<T>> secondMemberExpression, string alias = null)
        {
            var firstMember = ((MemberExpression)firstMemberExpression.Body).Member;
            var secondMember = ((MemberExpression)secondMemberExpression.Body).Member;
            return firstMember.ReflectedType.Name + alias + "." + firstMember.Name + " < " +
                secondMember.ReflectedType.Name + alias + "." + secondMember.Name;
        }

        public static string appendEqualOnlyField<T>(Expression<Func<T>> memberExpression, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.Name + " = " + member.Name + " + "
                   + "@" + member.ReflectedType.Name + alias + "_" + member.Name;
        }

        /// <summary>
        /// Uses the same shape with subtraction: a bound 5 on a stored 12 leaves 7.
        /// </summary>
        public static string subtractEqualOnlyField<T>(Expression<Func<T>> memberExpression, string alias = null)
        {
            var member = ((MemberExpression)memberExpression.Body).Member;
            return member.Name + " = " + member.Name + " - "
                   + "@" + member.ReflectedType.Name + alias + "_" + member.Name;
        }

        /// <summary>
        /// A checked form of the cast the generic methods use. A null argument gives
        /// ArgumentNullException, and a body that is not a member access gives ArgumentException.
        /// Both name memberExpression.
        /// </summary>
        private static MemberInfo getMemberInfo(LambdaExpression memberExpression)
        {
            if (memberExpression == null)
                throw new ArgumentNullException("memberExpression");
            var body = memberExpression.Body as MemberExpression;
            if (body == null)
                throw new ArgumentException("memberExpression");
            return body.Member;
        }

        /// <summary>
        /// The non-generic overloads take an expression typed only as LambdaExpression. A caller
        /// holding an Expression&lt;Func&lt;T&gt;&gt; gets the generic overload where one exists,
        /// since that is the closer match. Both forms follow the same naming.
        /// </summary>
        public static string get(LambdaExpression memberExpression, string alias = null, string aliasParameter = null)
        {
            MemberInfo member = getMemberInfo(memberExpression);

            return "@" + member.ReflectedType.Name + alias + aliasParameter + "_" + member.Name;
        }

        /// <summary>
        /// Unlike the generic equal, this one has no collation, REPLACE or UPPER options.
        /// </summary>
        public static string equal(LambdaExpression memberExpression, string alias = null, string aliasParameter = null)
        {
            MemberInfo member = getMemberInfo(memberExpression);
            return member.ReflectedType.Name + alias + "." + member.Name + " = " +
                   "@" + member.ReflectedType.Name + alias + aliasParameter + "_" + member.Name;
        }

        public static string notEqual(LambdaExpression memberExpression, string alias = null, string aliasParameter = null)
        {
            MemberInfo member = getMemberInfo(memberExpression);
            return member.ReflectedType.Name + alias + "." + member.Name + " <> " +
                "@" + member.ReflectedType.Name + alias + aliasParameter + "_" + member.Name;
        }

        public static string greater(LambdaExpression memberExpression, string alias = null, string aliasParameter = null)
        {
            MemberInfo member = getMemberInfo(memberExpression);
            return member.ReflectedType.Name + alias + "." + member.Name + " > " +
                "@" + member.ReflectedType.Name + alias + aliasParameter + "_" + member.Name;
        }

        public static string greaterEqual(LambdaExpression memberExpression, string alias = null, string aliasParameter = null)
        {
            MemberInfo member = getMemberInfo(memberExpression);
            return member.ReflectedType.Name + alias + "." + member.Name + " >= " +
                   "@" + member.ReflectedType.Name + alias + aliasParameter + "_" + member.Name;
        }

        public static string less(LambdaExpression memberExpression, string alias = null, string aliasParameter = null)
        {
            MemberInfo member = getMemberInfo(memberExpression);
            return member.ReflectedType.Name + alias + "." + member.Name + " < " +
                   "@" + member.ReflectedType.Name + alias + aliasParameter + "_" + member.Name;
        }

        public static string lessEqual(LambdaExpression memberExpression, string alias = null, string aliasParameter = null)
        {
            MemberInfo member = getMemberInfo(memberExpression);
            return member.ReflectedType.Name + alias + "." + member.Name + " <= " +
                   "@" + member.ReflectedType.Name + alias + aliasParameter + "_" + member.Name;
        }

        /// <summary>
        /// With useEscapeCharacter, ESCAPE '\' is appended. Inside the bound pattern a backslash
        /// then makes the next %, _ or backslash literal, so "10\%" matches the text "10%".
        /// </summary>
        public static string like(LambdaExpression memberExpression, string alias = null, string aliasParameter = null, bool useEscapeCharacter = false)
        {
            MemberInfo member = getMemberInfo(memberExpression);
            var specialCharacter = useEscapeCharacter ? " ESCAPE '\\'" : string.Empty;
            return member.ReflectedType.Name + alias + "." + member.Name + " LIKE " + "@" + member.ReflectedType.Name + alias + aliasParameter + "_" + member.Name + specialCharacter;
        }

        public static string isNull(LambdaExpression memberExpression, string alias = null)
        {
            MemberInfo member = getMemberInfo(memberExpression);
            return member.ReflectedType.Name + alias + "." + member.Name + " IS NULL";
        }

        public static string isNotNull(LambdaExpression memberExpression, string alias = null)
        {
            MemberInfo member = getMemberInfo(memberExpression);
            return member.ReflectedType.Name + alias + "." + member.Name + " IS NOT NULL";
        }
    }
}
