/*
 * Formats dates as strings. toStringOrEmpty gives an empty string for the default date instead of
 * a short date.
 */
using System;

namespace EntityDroid.Util
{
    public static class DateTimeExtension
    {
        public static string toStringOrEmpty(this DateTime val) => val.isDefaultDate() ? string.Empty : val.ToShortDateString();

        public static string toStringDataWithoutDivisor(this DateTime dateTime) => dateTime.ToString("ddMMyyyy");

        public static string toStringDateFormat(this DateTime dateTime) => dateTime.ToString("dd/MM/yyyy");
    }
}
