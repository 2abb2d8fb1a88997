/*
 * toInt reads the enum member's underlying constant through reflection and casts it to int. toEnum
 * parses a member name case-insensitively and throws on an unknown name.
 */
using System;

namespace ApiDroid.Util {
    public static class EnumExtension {
        public static int toInt(this Enum val) => (int)val.GetType().GetField(val.ToString()).GetRawConstantValue();
        public static T toEnum<T>(this string value) => (T)Enum.Parse(typeof(T), value, ignoreCase: true);
    }
}
