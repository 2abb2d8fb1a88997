/*
 * Lenient conversions from object to int, short, long, decimal, char, bool, Guid and DateTime.
 * They turn the value into text and TryParse it, giving 0, '\0', false, Guid.Empty or a default
 * date when the value is null or does not parse. toByte and toByteArray instead convert or cast
 * directly, so they can throw. The class also copies same-named properties by reflection, flattens
 * an object or JSON token into a dictionary keyed by JSON path, serializes with Json.NET, and
 * wraps a single value in a list.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Util.CustomClasses;

namespace Util.Extensions
{
    public static class ObjectExtension
    {
        /// <summary>
        /// Retorna o nome do tipo do objeto
        /// </summary>
        /// <param name="o">Objeto a ser verificado</param>
        public static string getObjectTypeName(this object o)
        {
            // A null object throws NullReferenceException from GetType.
            return o.GetType().Name;
        }

        public static object CopyTo(this object de, object para)
        {

            // Each source property is written to every target property with the same name, but
            // only when the source property is readable and writable and its type is serializable.
            // The target is returned.
            foreach (var prop1 in de.GetType().GetProperties())
            {
                foreach (var prop2 in para.GetType().GetProperties())
                {
                    if (prop2.Name != prop1.Name)
                    {
                        continue;
                    }

                    if (prop1.CanRead && prop1.CanWrite && prop1.PropertyType.IsSerializable)
                    {
                        prop2.GetSetMethod().Invoke(para, new[] { prop1.GetGetMethod().Invoke(de, null) });
                    }

                }
            }

            return para;

        }

        public static int toInt(this object value)
        {
            // Parsing goes through ToString, so a double such as 3.7 prints "3.7", fails int
            // parsing and gives 0.
            return value != null ? int.TryParse(value.ToString(), out int result) ? result : 0 : 0;
        }

        public static String toString(this object value)
        {
            return value == null ? string.Empty : value.ToString();
        }

        public static Guid toGuidObject(this object value)
        {
            return value == null ? Guid.Empty : Guid.TryParse(value.ToString(), out Guid result) ? result : Guid.Empty;
        }

        public static short toShort(this object value)
        {
            return value == null ? (short)0 : short.TryParse(value.ToString(), out short result) ? result : (short)0;
        }

        public static decimal toDecimal(this object value, string separadorDecimal = ",", string separadorMilhar = ".")
        {
            // With the default separators this reads Brazilian-style text, so "1.234,56" gives
            // 1234.56. NumberStyles.Number also allows a sign and surrounding spaces.
            var numberFormatInf = new NumberFormatInfo();
            numberFormatInf.NumberDecimalSeparator = separadorDecimal;
            numberFormatInf.NumberGroupSeparator = separadorMilhar;

            return value != null && decimal.TryParse(value.ToString(), NumberStyles.Number, numberFormatInf, out decimal result) ?
                (decimal)result : (decimal)0.00;
        }

        public static DateTime toDateTime(this object value)
        {
            // Parsing uses the current culture.
            return value != null && DateTime.TryParse(value.ToString(), out DateTime result) ? result : Tool.getDefaultDateTime();
        }

        public static Boolean toBoolObject(this object value)
        {
            // Only text that bool.TryParse reads as true, such as "True" or "true", gives true;
            // "1" gives false.
            return value != null && (bool.TryParse(value.ToString(), out bool result) && result);
        }

        public static long toLong(this object value)
        {
            return value == null ? 0 : long.TryParse(value.ToString(), out long result) ? result : 0;
        }

        public static char toChar(this object value)
        {
            // char.TryParse needs exactly one character, so "AB" gives '\0'.
            return value == null ? '\0' : char.TryParse(value.ToString(), out char result) ? result : '\0';
        }

        public static IDictionary<string, string> ToKeyValue(this object metaToken)
        {
            if (metaToken == null)
            {
                return null;
            }
            // Plain objects are first converted to a JObject by Json.NET and then flattened the
            // same way.
            var token = metaToken as JToken;
            if (token == null)
            {
                return ToKeyValue(JObject.FromObject(metaToken));
            }

            // Containers merge their children's results, and a JProperty counts as a container, so
            // the recursion reaches each leaf. {"a":{"b":1},"c":[2]} gives "a.b" → "1" and "c[0]"
            // → "2".
            if (token.HasValues)
            {
                var contentData = new Dictionary<string, string>();
                foreach (var child in token.Children().ToList())
                {
                    var childContent = child.ToKeyValue();
                    if (childContent != null)
                    {
                        contentData = contentData.Concat(childContent)
                            .ToDictionary(k => k.Key, v => v.Value);
                    }
                }

                return contentData;
            }

            var jValue = token as JValue;
            // Null JSON values, and empty objects or arrays, which are not JValues, return null
            // and add nothing to their parent.
            if (jValue?.Value == null)
            {
                return null;
            }

            // Dates use the round-trip "o" format and other values use invariant culture, so
            // numbers keep '.' as the decimal separator.
            var value = jValue?.Type == JTokenType.Date ?
                jValue?.ToString("o", CultureInfo.InvariantCulture) :
                jValue?.ToString(CultureInfo.InvariantCulture);

            return new Dictionary<string, string> { { token.Path, value } };
        }

        public static byte toByte(this object value)
        {
            // Convert.ToByte throws for values outside 0–255 or values it cannot convert, unlike
            // the TryParse-based conversions.
            return value == null ? (byte)0 : Convert.ToByte(value);
        }

        public static byte[] toByteArray(this object value)
        {
            // This is a direct cast, so any non-null value that is not a byte[] throws
            // InvalidCastException; null gives an empty array.
            return value == null ? new byte[] { } : (byte[])value;
        }

        public static List<T> singleItemAsList<T>(this T value) where T : class, new()
        {
            return new List<T> { value };
        }

        public static string toJson(this object value)
        {
            // Serializes with Json.NET's default settings.
            return JsonConvert.SerializeObject(value);
        }

        public static List<T> singleStructAsList<T>(this T value) where T : struct
        {
            return new List<T> { value };
        }
    }
}
