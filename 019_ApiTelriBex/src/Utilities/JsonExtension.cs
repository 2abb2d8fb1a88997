using Newtonsoft.Json;
using Util.Extensions;

namespace ApiTelriBex.Utilities
{
    public static class JsonExtension
    {
        /// <summary>
        /// Reads the text as JSON into T; false (and default T) when it is empty, not JSON or null.
        /// </summary>
        public static bool TryParseJson<T>(this string json, out T result)
        {
            result = default(T);
            if (json.isEmpty())
                return false;

            try
            {
                result = JsonConvert.DeserializeObject<T>(json);
                return result != null;
            }
            catch (JsonException)
            {
                return false;
            }
        }
    }
}
