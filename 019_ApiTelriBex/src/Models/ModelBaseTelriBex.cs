/*
 * Root of every model, giving each one a token, machine identifiers and an error list, plus JSON
 * and XML conversion. FromJson is how Api turns reply bodies into typed models, while ToJson and
 * ToXml serialize the current instance by its runtime type. hasError and
 * BaseResponse.validResponse read the erros list, which the constructor sets to an empty list.
 */
using ApiTelriBex.Exceptions;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace ApiTelriBex.Models
{
    [Serializable]
    public class ModelBaseTelriBex
    {
        public Guid Token { get; set; }
        public string MacAddress { get; set; }
        public string HostName { get; set; }
        public List<BaseResponseError> erros { get; set; }


        public ModelBaseTelriBex()
        {
            this.Token = Guid.Empty;
            this.MacAddress = string.Empty;
            this.HostName = string.Empty;
            this.erros = new List<BaseResponseError>();
        }

        /// <summary>
        /// Output is indented, uses camel-case names, leaves out nulls, and adds a $type entry
        /// wherever the runtime type differs from the declared one (TypeNameHandling.Auto). Any
        /// serializer failure is wrapped in ApiInvalidException naming this type.
        /// </summary>
        public string ToJson()
        {
            var serializerSettings = new JsonSerializerSettings()
            {
                MissingMemberHandling = MissingMemberHandling.Ignore,
                NullValueHandling = NullValueHandling.Ignore,
                TypeNameHandling = TypeNameHandling.Auto,
                ContractResolver = new CamelCasePropertyNamesContractResolver()
            };

            try
            {
                return JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented, serializerSettings);
            }
            catch (Exception e)
            {
                throw new ApiInvalidException(this, e);
            }
        }

        /// <summary>
        /// Deserialization errors reach the caller. Newtonsoft matches names case-insensitively
        /// when reading, so PascalCase and camelCase keys both bind, and NullValueHandling.Ignore
        /// skips JSON nulls, leaving constructor defaults such as the empty erros list in place.
        /// </summary>
        public static T FromJson<T>(string jsonObject)
        {
            try
            {
                var jss = new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.None,
                    ContractResolver = new CamelCasePropertyNamesContractResolver(),
                    Formatting = Newtonsoft.Json.Formatting.Indented,
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore,
                    DefaultValueHandling = DefaultValueHandling.Ignore
                };

                return JsonConvert.DeserializeObject<T>(jsonObject, jss);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Uses the same settings, but the body must be a JSON array; a top-level object makes
        /// DeserializeObject throw.
        /// </summary>
        public static List<T> FromJsonResponse<T>(string jsonObject)
        {
            try
            {
                var json = jsonObject;

                var jss = new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.None,
                    ContractResolver = new CamelCasePropertyNamesContractResolver(),
                    Formatting = Newtonsoft.Json.Formatting.None,
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore,
                    DefaultValueHandling = DefaultValueHandling.Ignore
                };

                return JsonConvert.DeserializeObject<List<T>>(json, jss);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Depends on erros never being null; the constructor and the null-skipping FromJson keep
        /// it set.
        /// </summary>
        public bool hasError()
        {
            return this.erros.Any();
        }

        public string ToXml()
        {
            // Built for the runtime type, so fields of derived classes are included.
            var xs = new XmlSerializer(this.GetType());
            using (StringWriter textWriter = new StringWriter(new StringBuilder()))
            {
                xs.Serialize(textWriter, this);
                // StringWriter reports UTF-16, so the XML declaration names utf-16.
                return textWriter.ToString();
            }
        }

        public static T FromXml<T>(string xmlObject)
        {
            // Malformed XML throws XmlException here, before the serializer is created.
            var xDoc = XDocument.Parse(xmlObject);
            xDoc.Declaration = null;

            XmlSerializer xs = new XmlSerializer(typeof(T));
            using (XmlReader r = xDoc.CreateReader())
            {
                return (T)xs.Deserialize(r);
            };
        }
    }
}
