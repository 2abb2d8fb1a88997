using System;

namespace Util
{
    public static partial class Tool
    {
        /// <summary>
        /// The "no date" value that the records keep in their date columns (1900-01-01).
        /// </summary>
        public static DateTime getDefaultDateTime() => new DateTime(1900, 1, 1);
    }
}
