namespace EntityDroid.Util
{
    public static class LongExtension
    {
        /// <summary>
        /// Gives the number as text, or an empty string when it is zero.
        /// </summary>
        public static string emptyIfZero(this long value) => value.isZero() ? string.Empty : value.ToString();
    }
}
