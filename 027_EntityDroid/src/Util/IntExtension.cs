namespace EntityDroid.Util
{
    public static class IntExtension
    {
        /// <summary>
        /// Gives the number as text, or an empty string when it is zero.
        /// </summary>
        public static string emptyIfZero(this int value) => value.isZero() ? string.Empty : value.ToString();
    }
}
