using System;
using System.Collections.Generic;

namespace Util.Extensions
{
    /// <summary>
    /// Small helpers on values that the entities use in their rules.
    /// </summary>
    public static class ValueExtension
    {
        public static bool equalsEnum(this Enum value, Enum compare) => value.Equals(compare);

        public static bool isNull(this object value) => value == null;

        public static bool isNotNull(this object value) => value != null;

        public static bool isNotGreaterThanZero(this decimal value) => value <= 0;

        /// <summary>
        /// Both conditions, as a method so that it reads left to right in a chain.
        /// </summary>
        public static bool AndAlso(this bool value, bool other) => value && other;

        public static void ForEach<T>(this IEnumerable<T> values, Action<T> action)
        {
            foreach (var item in values)
                action(item);
        }

        /// <summary>
        /// Compares the text of the value with the other text, ignoring case; null equals only null.
        /// </summary>
        public static bool equalsIgnoreCase(this object value, string compare) =>
            string.Equals(value?.ToString(), compare, StringComparison.OrdinalIgnoreCase);
    }
}
