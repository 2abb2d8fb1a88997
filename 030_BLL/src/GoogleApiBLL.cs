/*
 * Looks up latitude and longitude for a postal address through the Google Geocoding web API. It
 * maps each failure to an ExceptionFP with a user-facing message. FromJson deserializes both the
 * success and the error responses.
 */
using Entity.Models.View.GoogleApiViewModels;
using System;
using Util.Extensions;
using System.Net.Http;
using ConstantManager.Messages;
using Util.Exceptions;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace BLL
{
    public class GoogleApiBLL
    {
        public static LocationViewModel getCordenadasEndereco (string endereco)
        {
            LocationViewModel location = new LocationViewModel();
            using (HttpClient client = new HttpClient())
            {
            // Special characters are removed from the address before it is concatenated into the
            // query string.
            string enderecoRemoveEspeciais = endereco.toNFeRemoveEspeciais();
            string requestUri =("https://maps.googleapis.com/maps/api/geocode/json?address=" + enderecoRemoveEspeciais + "&key=" +$"{GoogleApiMessageConstant.ApiKey}");
            // The call blocks on Result, so it runs synchronously and holds the calling thread
            // until the response body is read.
            using (var response = client.GetAsync(requestUri).Result)
            {
            var strResult = response.Content.ReadAsStringAsync().Result;
            if (response.IsSuccessStatusCode)
            {
                RootViewModel root = FromJson<RootViewModel>(strResult);
                // With several results, each overwrites the previous one, so the last result's
                // coordinates are returned; with none, the address is reported as nonexistent.
                bool encontrado = false;
                foreach (var item in root.Results)
                {
                    location.Lat = item.Geometry.Location.Lat;
                    location.Lng = item.Geometry.Location.Lng;
                    encontrado = true;
                }
                if (!encontrado)
                    throw new ExceptionFP("Endereço não existente.");
                return location;
            }
            else
            {
                // When the response status is not a success, the body is read as an error object.
                // ZERO_RESULTS, OVER_QUERY_LIMIT and INVALID_REQUEST each get their own message,
                // and any other status gets the generic retry message.
                ErrorViewModel error = FromJson<ErrorViewModel>(strResult);
                if (error.Status.Equals("ZERO_RESULTS"))
                    throw new ExceptionFP("Endereço não existente.");
                if (error.Status.Equals("OVER_QUERY_LIMIT"))
                    throw new ExceptionFP("O limite de requisições foi excedido.");
                if (error.Status.Equals("INVALID_REQUEST"))
                    throw new ExceptionFP("Endereço incompleto/vazio.");
                else
                    throw new ExceptionFP("houve um erro, tente novamente em alguns instanes.");
            }
            }
            }
        }

        /// <summary>
        /// Deserializes with camel-case property names and without type-name metadata. A null
        /// result from the deserializer is returned as is.
        /// </summary>
        public static T FromJson<T>(string jsonObject)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.TypeNameHandling = TypeNameHandling.None;
            settings.ContractResolver = new CamelCasePropertyNamesContractResolver();
            settings.Formatting = Formatting.None;
            return JsonConvert.DeserializeObject<T>(jsonObject, settings);
        }
    }
}
