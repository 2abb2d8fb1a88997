using ApiMercos.Responses;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Util.Exceptions;
using Util.Extensions;

namespace ApiMercos
{
    /// <summary>
    /// Base of the providers: JSON to ConnectionMercosCore's address with the application's and the
    /// company's tokens. A record created answers with its id in the MeusPedidosID header, kept in
    /// IdMercos. A 502 becomes "502 - Não foi possível acessar o servidor do Mercos!" (the callers
    /// wait and retry on it); any other reply outside 2xx becomes ExceptionFP with the status code
    /// and the body.
    /// </summary>
    public class Api
    {
        public const string APPLICATION_TOKEN = "<APPLICATION_TOKEN_MERCOS>";
        public const string ERRO_SERVIDOR = "502 - Não foi possível acessar o servidor do Mercos!";

        public TimeSpan TIMEOUT = TimeSpan.FromSeconds(60);

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

        protected static string url(string path) => ConnectionMercosCore.singleton.UrlBase.TrimEnd('/') + "/v1/" + path;

        /// <summary>
        /// Filter of the lists: records changed after the date (all of them for the default date).
        /// </summary>
        protected static string urlAlteradoApos(string path, DateTime data) =>
            url(path) + "?alterado_apos=" + Uri.EscapeDataString((data.isDefaultDate() ? new DateTime(2000, 1, 1) : data).ToString("yyyy-MM-dd HH:mm:ss"));

        protected T request<T>(HttpMethod method, string uri, object body = null) where T : BaseResponseMercos, new()
        {
            string id;
            string json = send(method, uri, body, out id);
            var response = json.isEmpty() ? new T() : JsonConvert.DeserializeObject<T>(json, settings) ?? new T();
            response.IdMercos = id;
            return response;
        }

        protected List<T> requestList<T>(string uri)
        {
            string json = send(HttpMethod.Get, uri, null, out _);
            return json.isEmpty() ? new List<T>() : JsonConvert.DeserializeObject<List<T>>(json, settings) ?? new List<T>();
        }

        string send(HttpMethod method, string uri, object body, out string idMercos)
        {
            using (var client = new HttpClient { Timeout = TIMEOUT })
            {
                client.DefaultRequestHeaders.Add("ApplicationToken", APPLICATION_TOKEN);
                client.DefaultRequestHeaders.Add("CompanyToken", ConnectionMercosCore.singleton.CompanyToken.ToString());

                var message = new HttpRequestMessage(method, uri);
                if (body != null)
                    message.Content = new StringContent(JsonConvert.SerializeObject(body, settings), Encoding.UTF8, "application/json");

                using (var response = client.SendAsync(message).Result)
                {
                    string responseBody = response.Content.ReadAsStringAsync().Result;
                    if (response.StatusCode.toInt().Equals(502))
                        throw new ExceptionFP(ERRO_SERVIDOR);
                    if (!response.IsSuccessStatusCode)
                        throw new ExceptionFP($"{response.StatusCode.toInt()} - {responseBody}");

                    idMercos = response.Headers.TryGetValues("MeusPedidosID", out var values) ? values.First() : string.Empty;
                    return responseBody;
                }
            }
        }
    }
}
