/*
 * Supplies the default date, the same value that isDefaultDate treats as unset.
 */
using System;

namespace EntityDroid.Util
{
    public static class Tool
    {
        public static DateTime getDefaultDateTime()
        {
            return new DateTime(1900, 1, 1);
        }
    }
}
