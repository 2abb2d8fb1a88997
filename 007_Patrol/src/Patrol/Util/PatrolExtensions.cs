/*
 * String helpers: a culture-aware comparison that ignores case and accents, and a digit filter.
 */
using System.Text.RegularExpressions;

namespace Patrol.Util
{
    public static class PatrolExtensions
    {
        public static bool equalsIgnoreCaseAccents(this string valor, string compare) =>
            string.Compare(valor, compare, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.CompareOptions.IgnoreCase
                         | System.Globalization.CompareOptions.IgnoreNonSpace) == 0;
        /// <summary>
        /// Keeps only digits, so 12.5 MB becomes 125; null and empty input are returned unchanged.
        /// </summary>
        public static string filterChar(this string valor)
        {
            if (string.IsNullOrEmpty(valor)) return valor;
            return Regex.Replace(valor, "[^\\d]", "");
        }
    }
}
