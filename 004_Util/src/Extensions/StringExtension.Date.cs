using System;

namespace Util.Extensions
{
    public static partial class StringExtension
    {
        /// <summary>
        /// The date the text holds (current culture), or the default date when it holds none.
        /// </summary>
        public static DateTime toDateTime(this string valor) => ObjectExtension.toDateTime(valor);
    }
}
