namespace Util.Extensions
{
    public static partial class StringExtension
    {
        /// <summary>
        /// The last <paramref name="length"/> characters, e.g. "7891234567890123".right(15) gives
        /// "891234567890123"; a shorter text comes back whole, null as empty.
        /// </summary>
        public static string right(this string value, int length)
        {
            if (value == null)
                return string.Empty;

            return value.Length <= length ? value : value.Substring(value.Length - length);
        }
    }
}
