/*
 * Reads enum metadata and values. An undefined value gives an empty description and 0, so
 * undefined values and members valued 0 look the same. A defined member without a Description
 * attribute also gives an empty string.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace DFe.Util.Extensions
{
    internal static class EnumExtension
    {
        public static string toStringDescription(this Enum val)
        {
            if (!Enum.IsDefined(val.GetType(), val))
                return string.Empty;

            var attribute = (DescriptionAttribute[])val.GetType().GetRuntimeField(val.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);

            return attribute.Length > 0 ? attribute[0].Description : string.Empty;
        }

        public static int toInt(this Enum val)
        {
            return Enum.IsDefined(val.GetType(), val) ? Convert.ToInt32(val) : 0;
        }
    }
}
