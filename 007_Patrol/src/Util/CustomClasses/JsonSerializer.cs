/*
 * Wraps DataContractJsonSerializer to convert between objects and strings, reading and writing
 * UTF-8, so the serialized types follow that serializer's contract rules.
 */
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Util.CustomClasses
{
    public static class JsonSerializer
    {
        public static string Serialize<T>(T Obj)
        {
            using (MemoryStream MS = new MemoryStream())
            {
                DataContractJsonSerializer JsonFormatter = new DataContractJsonSerializer(typeof(T));
                JsonFormatter.WriteObject(MS, Obj);
                byte[] JsonDataVector = MS.ToArray();
                return Encoding.UTF8.GetString(JsonDataVector, 0, JsonDataVector.Length);
            }
        }

        /// <summary>
        /// Throws on malformed JSON or a root that does not fit T; members missing from the text
        /// keep their default values.
        /// </summary>
        public static T Deserialize<T>(string Json)
        {

            using (MemoryStream MS = new MemoryStream(Encoding.UTF8.GetBytes(Json)))
            {
                DataContractJsonSerializer JsonFormatter = new DataContractJsonSerializer(typeof(T));
                return (T)JsonFormatter.ReadObject(MS);
            }
        }
    }
}
