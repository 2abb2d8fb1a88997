/*
 * Binds a JSON object whose key is literally "Error Message", with a space, to ErrorMessage.
 */
using Newtonsoft.Json;

namespace ApiDroid {
    public class ErrorResponse {
        [JsonProperty(PropertyName = "Error Message")]
        public string ErrorMessage { get; set; }
    }
}
