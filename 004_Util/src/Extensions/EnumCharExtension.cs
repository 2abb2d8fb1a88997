using System;

namespace Util.Extensions
{
    /// <summary>
    /// Enums whose values are character codes (for example (byte)'A').
    /// </summary>
    public static class EnumCharExtension
    {
        public static char getChar(this Enum value) => (char)Convert.ToInt32(value);
    }
}
