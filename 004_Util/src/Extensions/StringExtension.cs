/*
 * String helpers for emptiness tests and comparison. Text that is only whitespace counts as empty,
 * and the same rule decides when firstCharToUpper returns its input untouched.
 */
using System.Globalization;

namespace Util.Extensions
{
    public static partial class StringExtension
    {
        /// <summary>
        /// Null, "" and "   " are all empty.
        /// </summary>
        public static bool isEmpty(this string value) => string.IsNullOrWhiteSpace(value);

        public static bool isNotEmpty(this string value) => !value.isEmpty();

        /// <summary>
        /// Ignores case and accents, so "Ação" equals "acao".
        /// </summary>
        public static bool equalsIgnoreCaseAccents(this string value, string compare) =>
            string.Compare(value, compare, CultureInfo.CurrentCulture, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace) == 0;

        /// <summary>
        /// Only the first character changes, so "élan" gives "Élan". Null and whitespace-only text
        /// come back unchanged.
        /// </summary>
        public static string firstCharToUpper(this string value) =>
            value.isEmpty() ? value : char.ToUpper(value[0]) + value.Substring(1);
    }
}
