using Newtonsoft.Json;

namespace Util.Extensions
{
    public static partial class StringExtension
    {
        /// <summary>Reads a JSON text back into T, the reverse of ObjectExtension.toJson.</summary>
        public static T jsonToObject<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
