/*
 * Supplies the fixed default DateTime that entities assign to unset dates.
 */
using System;

namespace DFe.Util
{
    internal static class Tool
    {
        public static DateTime getDefaultDateTime()
        {
            return new DateTime(1900, 1, 1);
        }
    }
}
