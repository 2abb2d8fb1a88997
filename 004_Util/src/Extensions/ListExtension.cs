/*
 * Null-tolerant emptiness checks and comma-joined text for lists, plus filtering by a Status
 * property read through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Util.Extensions
{
    public static class ListGeneric
    {
        public static bool isEmpty<T>(this List<T> lo) => lo == null || !lo.Any();

        public static bool isNotEmpty<T>(this List<T> lo) => !lo.isEmpty();

        /// <summary>
        /// Each item must have a public Status property; its value goes through toInt and
        /// isNotApagado.
        /// </summary>
        public static List<T> onlyAtivos<T>(this List<T> values) => values.Where(i => i.GetType().GetProperty("Status").GetValue(i).toInt().isNotApagado()).ToList();
    }

    public static class ListIntExtension
    {
        public static string convertToStringWithVirgulas(this List<int> lo, bool zeroTodosSelecionados = false)
        {
            // A null or empty list gives "". With zeroTodosSelecionados, a 0 anywhere gives just
            // "0", so [0,5,7] yields "0" instead of "0,5,7".
            return lo.isNotEmpty() ? lo.Contains(0) && zeroTodosSelecionados ? "0" : string.Join(",", lo) ?? "" : string.Empty;
        }
    }

    public static class ListStringExtension
    {
        public static void addIfNotEmpty(this List<string> lo, string value)
        {
            if (value.isNotEmpty())
                lo.Add(value);
        }

        public static bool notContains(this List<int> lo, int value) => !lo.Contains(value);

        public static string convertToStringWithVirgulas(this List<string> lo) => lo.isNotEmpty() ? string.Join(",", lo) ?? "" : string.Empty;

        /// <summary>
        /// True when every list entry is a substring of value; an empty list gives true.
        /// </summary>
        public static bool containsAll(this List<string> lo, string value) => lo.All(i => value.Contains(i));
    }
}
