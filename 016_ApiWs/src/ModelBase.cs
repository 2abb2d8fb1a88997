/*
 * Root model with a session Token and an Error text, plus JSON helpers to write the instance and
 * read any type.
 */
using Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Runtime.CompilerServices;
using Util;
using ApiWs.ViewModel;

namespace ApiWs
{
    [Serializable]
    public class ModelBase
    {
        public Guid Token { get; set; }
        public string Error { get; set; }

        public string ToJson()
        {
            try
            {
                JsonSerializerSettings settings = new JsonSerializerSettings();
                // Auto adds $type only where a runtime type differs from its declared type.
                settings.TypeNameHandling = TypeNameHandling.Auto;
                settings.ContractResolver = new CamelCasePropertyNamesContractResolver();
                settings.Formatting = Formatting.None;
                return JsonConvert.SerializeObject(this, settings);
            }
            catch(Exception e)
            {
                // Serializer failures surface as ApiInvalidException, keeping the cause as inner
                // exception.
                throw new ApiInvalidException(this, e);
            }
        }
        public static T FromJson<T>(string jsonObject)
        {
            // Default settings; exceptions pass through unwrapped.
            return JsonConvert.DeserializeObject<T>(jsonObject);
        }
    }
}
