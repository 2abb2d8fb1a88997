/*
 * Converts enum values to their Description attribute text, their numeric or char values and
 * ItemCombobox entries, and converts strings and ints back to enum values. Most outgoing
 * conversions check Enum.IsDefined first. Values that match no declared member, such as combined
 * flags or cast numbers, yield an empty string, '\0' or 0. The description lookups walk the enum's
 * public fields by reflection and read each field's DescriptionAttribute. Char conversions treat a
 * member's underlying number as a UTF-16 code, which fits enums declared with char literals such
 * as X = 'A'.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using Util.CustomClasses;
using Util.Extensions;

namespace Util.Extensions
{
    public static class EnumExtension
    {
        public static string toStringDescription(this Enum val)
        {
            if (!Enum.IsDefined(val.GetType(), val)) return String.Empty;
            // The member's name locates its field, and a member without a DescriptionAttribute
            // yields an empty string.
            DescriptionAttribute[] attributes = (DescriptionAttribute[])val.GetType().GetField(val.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes.Length > 0 ? attributes[0].Description : String.Empty;
        }

        public static string toStringDescriptionByEnumerator<TEnum>(this int value) where TEnum : Enum
        {
            if (Enum.IsDefined(typeof(TEnum), value))
            {
                Enum val = (TEnum)Enum.ToObject(typeof(TEnum), value);

                return toStringDescription(val);
            }
            else
                return String.Empty;
        }

        public static char toChar(this Enum val)
        {
            // Convert.ToChar reads the underlying number, so a member declared as 'A' (65) gives
            // 'A'.
            return Enum.IsDefined(val.GetType(), val) ? Convert.ToChar(val) : '\0';
        }

        public static string toString(this Enum val)
        {
            return Enum.IsDefined(val.GetType(), val) ? string.Concat(Convert.ToChar(val)) : String.Empty;
        }

        public static int toInt(this Enum val)
        {
            // GetRawConstantValue returns the boxed underlying number, which the object toInt
            // extension then parses from its text.
            return Enum.IsDefined(val.GetType(), val) ? val.GetType().GetField(val.ToString()).GetRawConstantValue().toInt() : 0;
        }

        public static byte toByte(this Enum val)
        {
            return Enum.IsDefined(val.GetType(), val) ? Convert.ToByte(val.GetType().GetField(val.ToString()).GetRawConstantValue()) : Convert.ToByte(0);
        }

        public static short toShort(this Enum val)
        {
            return val.GetType().GetField(val.ToString()).GetRawConstantValue().toShort();
        }

        /// <summary>
        /// Recupera um enum através da descrição
        /// </summary>
        public static T getValueFromDescription<T>(this string description)
        {
            var type = typeof(T);
            if (!type.IsEnum) throw new InvalidOperationException();

            // A field that carries a Description is matched only by that text, and a field without
            // one only by its name. Matching is exact and case-sensitive, and finding no match
            // throws ArgumentException.
            foreach (var field in type.GetFields())
            {
                if (Attribute.GetCustomAttribute(field,
                typeof(DescriptionAttribute)) is DescriptionAttribute attribute)
                {
                    if (attribute.Description == description)
                        return (T)field.GetValue(null);
                }
                else
                {
                    if (field.Name == description)
                        return (T)field.GetValue(null);
                }
            }

            throw new ArgumentException("Não encontrado", description);

        }

        public static ItemCombobox getItemFromEnum(this Enum value)
        {
            return new ItemCombobox()
            {
                Text = value.toStringDescription(),
                Value = value.toInt().ToString(),
                ValueInt = value.toInt()
            };
        }

        /// <summary>
        /// This is not an extension method, and it sets only Text and ValueInt.
        /// </summary>
        public static ItemCombobox getItemFromEnumValueInt(Enum value)
        {
            return new ItemCombobox()
            {
                Text = value.toStringDescription(),
                ValueInt = value.toInt()
            };
        }


        public static ItemCombobox getItemFromCharEnum(this Enum value)
        {
            return new ItemCombobox()
            {
                Text = value.toStringDescription(),
                Value = value.toChar().ToString()
            };
        }

        /// <summary>
        /// Text is the member name rather than its Description.
        /// </summary>
        public static ItemCombobox getItemFromCharEnumTextStringItem(this Enum value)
        {
            return new ItemCombobox()
            {
                Text = value.ToString(),
                Value = value.toChar().ToString()
            };
        }

        public static bool isDefinedBy<T>(this string description)
        {
            var type = typeof(T);
            if (!type.IsEnum) throw new InvalidOperationException();

            // Unlike getValueFromDescription, a field's name also matches when the field has a
            // Description.
            foreach (var field in type.GetFields())
            {
                if (Attribute.GetCustomAttribute(field,
                typeof(DescriptionAttribute)) is DescriptionAttribute attribute && attribute.Description == description)
                    return true;

                if (field.Name == description)
                    return true;
            }

            return false;
        }

        public static T toEnum<T>(this string value)
        {
            // Parsing ignores case and accepts member names, comma-separated names and numeric
            // strings; an unknown name throws.
            return (T)Enum.Parse(typeof(T), value, true);
        }

        public static T toEnumCharValue<T>(this string value)
        {
            // The string's char becomes the enum's underlying number, the reverse of toChar.
            return (T)Enum.ToObject(typeof(T), (ushort)value.toChar());
        }

        public static T toEnum<T>(this int value)
        {
            // Going through text lets Enum.Parse accept the number, and a number with no declared
            // member still produces a value.
            return toEnum<T>(value.ToString());
        }
    }
}
