/*
 * Base for all models exchanged with the API, holding common fields and the JSON conversions Api
 * relies on. ToJson keeps the declared property names, uses Microsoft date format and UTC, and
 * serves the default mode; ToJsonWeb writes camelCase names for web mode. Both omit null
 * properties and wrap serializer failures in ApiInvalidException naming the runtime type. Reading,
 * FromJson expects a JSON string literal whose content is the object's JSON, while FromJsonForWeb
 * and fromJsonList parse an object or array directly.
 */
using ApiDroid.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;

namespace ApiDroid {
    [Serializable]
    public class ModelBaseDroid {

        #region Propriedades
        public Guid Token { get; set; }
        public string Error { get; set; }
        public string MacAddress { get; set; }
        public string HostName { get; set; }
        public string DroidVersion { get; set; }
        #endregion

        public string ToJson() {
            var serializerSettings = new JsonSerializerSettings {
                MissingMemberHandling = MissingMemberHandling.Ignore,
                NullValueHandling = NullValueHandling.Ignore,
                TypeNameHandling = TypeNameHandling.Auto,
                DateFormatHandling = DateFormatHandling.MicrosoftDateFormat,
                DateTimeZoneHandling = DateTimeZoneHandling.Utc
            };

            try {
                return JsonConvert.SerializeObject(this, Formatting.Indented, serializerSettings);
            } catch (Exception ex) {
                throw new ApiInvalidException(this, ex);
            }
        }

        public string ToJsonWeb() {
            var serializerSettings = new JsonSerializerSettings {
                MissingMemberHandling = MissingMemberHandling.Ignore,
                NullValueHandling = NullValueHandling.Ignore,
                TypeNameHandling = TypeNameHandling.Auto,
                ContractResolver = new CamelCasePropertyNamesContractResolver()
            };

            try {
                return JsonConvert.SerializeObject(this, Formatting.Indented, serializerSettings);
            } catch (Exception ex) {
                throw new ApiInvalidException(this, ex);
            }
        }

        public static T FromJson<T>(string jsonObject) {
            try {
                var serializerSettings = new JsonSerializerSettings {
                    TypeNameHandling = TypeNameHandling.None,
                    ContractResolver = new CamelCasePropertyNamesContractResolver(), //Trasforma o nome das propriedades para a primeira letra minuscula,
                    Formatting = Formatting.None
                };
                // First pass unwraps the string literal and the second maps the fields. For
                // example, the body "{\"error\":\"x\"}" in quotes first becomes {"error":"x"},
                // which then sets Error to "x". A bare JSON object here fails the first pass with
                // a Json.NET exception, which is rethrown.
                var jsonString = JsonConvert.DeserializeObject<string>(jsonObject, serializerSettings);
                return JsonConvert.DeserializeObject<T>(jsonString, serializerSettings);
            } catch (Exception ex) {
                throw;
            }
        }
        public static T FromJsonForWeb<T>(string jsonObject) {
            try {
                var serializerSettings = new JsonSerializerSettings {
                    TypeNameHandling = TypeNameHandling.None,
                    ContractResolver = new CamelCasePropertyNamesContractResolver(), //Trasforma o nome das propriedades para a primeira letra minuscula,
                    Formatting = Formatting.None
                };
                // Json.NET matches property names case-insensitively on read, so both camelCase
                // and PascalCase keys bind.
                return JsonConvert.DeserializeObject<T>(jsonObject, serializerSettings);
            } catch (Exception ex) {
                throw;
            }
        }

        #region other version
        public static List<T> fromJsonList<T>(string jsonObject) {
            try {
                var jsonString = jsonObject;
                var serializerSettings = new JsonSerializerSettings {
                    TypeNameHandling = TypeNameHandling.None,
                    ContractResolver = new CamelCasePropertyNamesContractResolver(), //Trasforma o nome das propriedades para a primeira letra minuscula,
                    Formatting = Formatting.None,
                };
                // The body must be a top-level JSON array; a JSON null yields null instead of an
                // empty list.
                return JsonConvert.DeserializeObject<List<T>>(jsonObject, serializerSettings);
            } catch (Exception ex) {
                throw;
            }
        }
        #endregion

        /// <summary>
        /// True only for a non-null, non-empty Error; a whitespace-only message still counts as an
        /// error.
        /// </summary>
        public bool hasError() => this.Error != null && !string.IsNullOrEmpty(this.Error);
    }
}
