/*
 * Maps the JSON key "Error Message", with its space, to ErrorMessage.
 */
using Newtonsoft.Json;

namespace ApiWs
{
    public class ErrorResponse
    {
        [JsonProperty(PropertyName = "Error Message")]
        public string ErrorMessage { get; set; }
    }
}
