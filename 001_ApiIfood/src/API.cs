/*
 * Shared request path for every provider: request, requestList and requestForm turn the body into
 * JSON (nulls dropped) or a form, and send posts it through a new HttpClient from
 * createHttpClient, blocking for the reply. The reply text is then read back as the asked type.
 * Host and token come from ConnectionIfoodCore.get at each call, so a call speaks for whatever
 * store is set there at that moment. Nothing is kept between calls, since each request opens and
 * disposes its own client.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Util.Exceptions;
using Util.Extensions;

namespace ApiIfood
{
    /// <summary>
    /// Base of every provider. Requests go to ConnectionIfoodCore.get.Host with the store's access
    /// token; a reply outside 2xx becomes APIRequestException ("HttpResponse:code" and the body),
    /// a request that gets no reply at all becomes ExceptionFP with ERRO_REQUISICAO.
    /// </summary>
    public class API
    {
        /// <summary>
        /// Default host: ConnectionIfoodCore copies it into Host when first built, and requests
        /// read Host, so changing this later does not move an existing connection.
        /// </summary>
        public static string URL = "https://merchant-api.ifood.com.br";
        public static string ClientId = "<CLIENT_ID_IFOOD>";
        public static string ClientSecret = "<CLIENT_SECRET_IFOOD>";
        public static string GrantType = "authorization_code";

        public const string ERRO_REQUISICAO = "Ocorreu um erro durante a requisição. Entre em contato com o suporte do IFood ou tente novamente mais tarde.";

        /// <summary>
        /// Per-instance timeout, applied when createHttpClient builds each client. A request that
        /// runs past it fails inside SendAsync, and .Result surfaces that as an AggregateException,
        /// so it ends as ExceptionFP rather than APIRequestException.
        /// </summary>
        public TimeSpan TIMEOUT = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Null members are left out of sent JSON, so a MerchantRequest from
        /// createPostInterruptions goes without id. Unknown reply fields are ignored, and no type
        /// names are written or read.
        /// </summary>
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            TypeNameHandling = TypeNameHandling.None
        };

        /// <summary>
        /// Host plus path, e.g. "/order/v1.0/orders/{id}".
        /// </summary>
        protected static StringBuilder getUri(string path) => new StringBuilder(ConnectionIfoodCore.get.Host.TrimEnd('/') + path);

        protected static string merchantId => ConnectionIfoodCore.get.MerchantId.ToString();

        protected T request<T>(HttpMethod method, StringBuilder requestUri, object body = null) where T : new()
        {
            string json = send(method, requestUri, body == null ? null : new StringContent(JsonConvert.SerializeObject(body, settings), Encoding.UTF8, "application/json"));
            // A reply of the literal null deserializes to null, so the ?? still hands back a fresh
            // T.
            return json.isEmpty() ? new T() : JsonConvert.DeserializeObject<T>(json, settings) ?? new T();
        }

        /// <summary>
        /// A reply with no content (e.g. 204 from the polling) is an empty list.
        /// </summary>
        protected List<T> requestList<T>(HttpMethod method, StringBuilder requestUri, object body = null)
        {
            string json = send(method, requestUri, body == null ? null : new StringContent(JsonConvert.SerializeObject(body, settings), Encoding.UTF8, "application/json"));
            return json.isEmpty() ? new List<T>() : JsonConvert.DeserializeObject<List<T>>(json, settings) ?? new List<T>();
        }

        /// <summary>
        /// The authentication calls send their fields as a form.
        /// </summary>
        protected T requestForm<T>(StringBuilder requestUri, Dictionary<string, string> fields) where T : new()
        {
            string json = send(HttpMethod.Post, requestUri, new FormUrlEncodedContent(fields));
            return json.isEmpty() ? new T() : JsonConvert.DeserializeObject<T>(json, settings) ?? new T();
        }

        string send(HttpMethod method, StringBuilder requestUri, HttpContent content)
        {
            using (var client = createHttpClient())
            {
                HttpResponseMessage response;
                try
                {
                    // Blocks on the task; failures with no reply, such as a lost connection or a
                    // timeout, arrive wrapped in AggregateException.
                    response = client.SendAsync(new HttpRequestMessage(method, requestUri.ToString()) { Content = content }).Result;
                }
                catch (AggregateException e)
                {
                    throw new ExceptionFP(ERRO_REQUISICAO, e.InnerException);
                }

                using (response)
                {
                    // The body is read before the status check, so an error exception carries it.
                    string responseBody = response.Content.ReadAsStringAsync().Result;
                    if (!response.IsSuccessStatusCode)
                        throw new APIRequestException((int)response.StatusCode, responseBody);

                    return responseBody;
                }
            }
        }

        public HttpClient createHttpClient()
        {
            // Sets TLS 1.2 for the whole process each time a client is built, not only for this
            // client.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            var client = new HttpClient(new HttpClientHandler { AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate });
            client.Timeout = TIMEOUT;
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            // No Authorization header is sent while accessToken is empty, as in the first
            // authentication calls.
            if (ConnectionIfoodCore.get.accessToken.isNotEmpty())
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", ConnectionIfoodCore.get.accessToken);
            return client;
        }
    }
}
