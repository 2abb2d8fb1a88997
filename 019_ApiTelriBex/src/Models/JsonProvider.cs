/*
 * Holds a DateTime converter for Newtonsoft and the ErrorResponse shape used to read server error
 * bodies.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Xml.Serialization;


namespace ApiTelriBex.Models
{
    public class DateTimeJsonConverter : JsonConverter
    {
        /// <summary>
        /// Writes only the date part as yyyy-MM-dd, dropping the time; any value that is not a
        /// DateTime throws.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value is DateTime)
            {
                var date = (DateTime)value;
                writer.WriteValue(string.Format("{0:yyyy-MM-dd}", date));
            }
            else
            {
                throw new Exception("Expected date object value.");
            }
        }

        /// <summary>
        /// Accepts only yyyy-MM-dd HH:mm:ss in the invariant culture, a longer form than WriteJson
        /// emits, so a bare date throws FormatException.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            string str = (string)reader.Value;
            var date = DateTime.ParseExact(str, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

            return date;
        }

        /// <summary>
        /// Claims every type, so it applies to whatever member it is attached to.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return true;
        }
    }

    /// <summary>
    /// requestGet and makeRequest parse error bodies into this through TryParseJson to pass the
    /// server's message into ApiRequestException.
    /// </summary>
    public class ErrorResponse
    {
        [JsonProperty(PropertyName = "Mensagem")]
        public string Mensagem { get; set; }
    }
}
