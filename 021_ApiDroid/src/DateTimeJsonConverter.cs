/*
 * Json.NET converter that writes DateTime values in the date-only layout "yyyy-MM-dd" and throws
 * for any other value type. On reading, the token must be a string in "yyyy-MM-dd HH:mm:ss",
 * parsed with the invariant culture; any other layout throws FormatException.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;

namespace ApiDroid {
    public class DateTimeJsonConverter : JsonConverter {

        public override void WriteJson(JsonWriter writer, Object value, JsonSerializer serializer) {
            if (value is DateTime) {
                DateTime dt = (DateTime)value;
                writer.WriteValue(String.Format("{0:yyyy-MM-dd}", dt));
            } else {
                throw new Exception("Expected date object value.");
            }
        }
        public override Object ReadJson(JsonReader reader, Type objectType, Object existingValue, JsonSerializer serializer) {
            string date_string = (string)reader.Value as string;
            DateTime result = DateTime.ParseExact(date_string, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            return result;
        }

        public override bool CanConvert(Type objectType) => true;
    }
}
