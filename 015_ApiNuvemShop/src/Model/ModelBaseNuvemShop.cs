using Newtonsoft.Json;
using System.Collections.Generic;

namespace ApiNuvemShop.Model
{
    /// <summary>
    /// Base of the store's requests and responses: the record id and the JSON reading used for
    /// every reply.
    /// </summary>
    public class ModelBaseNuvemShop
    {
        public long Id { get; set; }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            // Type names in a reply are never honoured, and members the models lack are skipped.
            TypeNameHandling = TypeNameHandling.None,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            NullValueHandling = NullValueHandling.Ignore
        };

        public static T fromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);

        public static List<T> fromJsonList<T>(string json) => JsonConvert.DeserializeObject<List<T>>(json, settings) ?? new List<T>();
    }
}
