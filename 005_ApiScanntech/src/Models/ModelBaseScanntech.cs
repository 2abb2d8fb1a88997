/*
 * Turns Scanntech request models into indented camelCase JSON that leaves out null properties,
 * reads JSON back into a single object or a list with the same camelCase naming, and pairs a
 * request with its response under a local timestamp for logging. The request classes derive from
 * ModelBaseScanntech, so each of them gets ToJson and the static readers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ApiScanntech.Models
{
    public class ModelBaseScanntech
    {
        public string ToJson()
        {
            var jsonSerializerSettings = new JsonSerializerSettings();

            jsonSerializerSettings.MissingMemberHandling = MissingMemberHandling.Ignore;
            jsonSerializerSettings.NullValueHandling = NullValueHandling.Ignore;
            jsonSerializerSettings.MissingMemberHandling = MissingMemberHandling.Ignore;
            // Auto writes a $type entry only where a value's runtime type differs from its
            // declared type, so plain request models serialize without type metadata.
            jsonSerializerSettings.TypeNameHandling = TypeNameHandling.Auto;
            jsonSerializerSettings.ContractResolver = new CamelCasePropertyNamesContractResolver();
            try
            {
                return JsonConvert.SerializeObject(this, Formatting.Indented, jsonSerializerSettings);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Type handling is off when reading, so a $type entry in the incoming JSON does not choose
        /// the created type.
        /// </summary>
        public static T fromJson<T>(String jsonObject)
        {
            var serializerSettings = new JsonSerializerSettings();
            serializerSettings.TypeNameHandling = TypeNameHandling.None;
            serializerSettings.ContractResolver = new CamelCasePropertyNamesContractResolver();
            serializerSettings.Formatting = Formatting.None;
            return JsonConvert.DeserializeObject<T>(jsonObject, serializerSettings);
        }
        public static List<T> fromJsonList<T>(string jsonObject)
        {
            var serializerSettings = new JsonSerializerSettings();
            serializerSettings.TypeNameHandling = TypeNameHandling.None;
            serializerSettings.ContractResolver = new CamelCasePropertyNamesContractResolver();
            serializerSettings.Formatting = Formatting.None;
            return JsonConvert.DeserializeObject<List<T>>(jsonObject, serializerSettings);
        }
    }

    /// <summary>
    /// Because the class carries DataContract, Newtonsoft serializes only the DataMember
    /// properties, under the lowercase names given.
    /// </summary>
    [DataContract]
    public class ScanntechLog
    {
        public ScanntechLog()
        {

        }
        public ScanntechLog(ModelBaseScanntech request, Response.BaseResponseScanntech response)
        {
            this.Data = DateTime.Now;
            this.Request = request;
            this.Response = response;
        }

        [DataMember(Name = "data")]
        public DateTime Data { get; set; }

        /// <summary>
        /// Typed as object so a request of any model class can be logged.
        /// </summary>
        [DataMember(Name = "request")]
        public Object Request { get; set; }

        [DataMember(Name = "response")]
        public Response.BaseResponseScanntech Response { get; set; }
    }
}
