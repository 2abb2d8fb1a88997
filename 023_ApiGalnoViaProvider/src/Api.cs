using ApiGalnoVia.Exceptions;
using ApiGalnoVia.ViewModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Util.Collections;
using Util.Extensions;

namespace ApiGalnoVia
{
    /// <summary>
    /// Base of every provider of the cloud sync client. Requests go to UrlEndPoint (the host the
    /// bridge settings hold, or the gateway address of LoadBalancerProvider) with the public token
    /// as the raw Authorization value, and bodies travel as camelCase JSON.
    /// </summary>
    public class Api
    {
        #region Propriedades
        /// <summary>
        /// Authorization value of the gateway, sent only by LoadBalancerProvider.
        /// </summary>
        protected const string TokenBotJorge = "YOUR_LOAD_BALANCE_TOKEN";

        public string UrlEndPoint { get; set; } = string.Empty;
        public Guid PublicToken { get; set; } = Guid.Empty;
        #endregion

        #region Construtores
        /// <summary>
        /// Address only: no public token goes out unless the provider sets PublicToken.
        /// </summary>
        public Api(string urlEndPoint)
        {
            UrlEndPoint = urlEndPoint;
        }

        public Api(string hostApplication, Guid publicToken)
        {
            UrlEndPoint = hostApplication;
            PublicToken = publicToken;
        }
        #endregion

        #region Http
        /// <summary>
        /// The public token goes into Authorization only when it is not Guid.Empty.
        /// </summary>
        public virtual void setHeaderDefault(HttpClient httpClient)
        {
            if (PublicToken.isNotEmpty())
                httpClient.DefaultRequestHeaders.Add("Authorization", PublicToken.ToString());
        }

        private HttpClient createHttpClient(Dictionary<string, string> headers)
        {
            var httpClient = new HttpClient(new HttpClientHandler() { AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate });
            httpClient.Timeout = TimeSpan.FromSeconds(60);
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            setHeaderDefault(httpClient);

            if (headers != null)
                foreach (var header in headers)
                    httpClient.DefaultRequestHeaders.Add(header.Key, header.Value);

            return httpClient;
        }

        /// <summary>
        /// Sends the request and returns the body of a 2xx reply. Any other status throws
        /// ApiRequestException with the status code and the service's message, and a timeout
        /// throws TimeoutApiRequestTelriBexException.
        /// </summary>
        private string makeRequest(HttpMethod method, StringBuilder uriRequest, string objectBody, Dictionary<string, string> headers)
        {
            using (var httpClient = this.createHttpClient(headers))
            {
                try
                {
                    using (var request = new HttpRequestMessage(method, uriRequest.ToString()))
                    {
                        if (objectBody != null)
                            request.Content = new StringContent(objectBody, Encoding.UTF8, "application/json");

                        using (var response = httpClient.SendAsync(request).Result)
                        {
                            var responseString = response.Content.ReadAsStringAsync().Result;

                            if (response.IsSuccessStatusCode)
                                return responseString;

                            throw new ApiRequestException(getError(response.StatusCode.toInt(), responseString));
                        }
                    }
                }
                catch (AggregateException e) when (e.InnerException is TaskCanceledException)
                {
                    throw new TimeoutApiRequestTelriBexException(e.InnerException.Message);
                }
            }
        }

        /// <summary>
        /// The service's JSON error body when there is one, else the raw body as the message.
        /// </summary>
        private static ErrorWebViewModel getError(int statusCode, string responseString)
        {
            ErrorWebViewModel error = null;
            try
            {
                error = fromJson<ErrorWebViewModel>(responseString);
            }
            catch (JsonException)
            {
            }

            error = error ?? new ErrorWebViewModel();
            error.Message = error.Message ?? responseString;
            error.StatusCode = statusCode;
            return error;
        }

        protected T requestGet<T, K>(StringBuilder uriRequest) where T : new() where K : class
        {
            return fromJson<T>(makeRequest(HttpMethod.Get, uriRequest, null, null)) ?? new T();
        }

        protected List<T> requestGetList<T>(StringBuilder uriRequest)
        {
            return fromJson<List<T>>(makeRequest(HttpMethod.Get, uriRequest, null, null)) ?? new List<T>();
        }

        protected T requestPost<T, K>(StringBuilder uriRequest, K bodyRequest, Dictionary<string, string> headers = null) where T : new() where K : class
        {
            return fromJson<T>(makeRequest(HttpMethod.Post, uriRequest, toJson(bodyRequest), headers)) ?? new T();
        }

        protected T requestPostList<T, K>(StringBuilder uriRequest, List<K> bodyRequest, Dictionary<string, string> headers = null) where T : new() where K : class
        {
            return fromJson<T>(makeRequest(HttpMethod.Post, uriRequest, toJson(bodyRequest), headers)) ?? new T();
        }
        #endregion

        #region Json
        private static JsonSerializerSettings serializerSettings => new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            ContractResolver = new CamelCasePropertyNamesContractResolver()
        };

        private static string toJson(object body) => JsonConvert.SerializeObject(body, serializerSettings);

        private static T fromJson<T>(string json) => string.IsNullOrWhiteSpace(json) ? default(T) : JsonConvert.DeserializeObject<T>(json, serializerSettings);
        #endregion

        #region Uri
        /// <summary>
        /// Adds a slash only when the builder does not already end with one.
        /// </summary>
        public static void addUriPath(StringBuilder uriRequest, string value)
        {
            uriRequest.Append((uriRequest.ToString().EndsWith("/") ? string.Empty : "/") + value);
        }

        /// <summary>
        /// The first parameter opens the query with "?", the next ones follow with "&amp;".
        /// </summary>
        public static void addUriParameter(StringBuilder uriRequest, string parameter, string value)
        {
            uriRequest.Append((uriRequest.ToString().Contains("?") ? "&" : "?") + parameter + "=" + value);
        }

        public static void addUriParameterDataInicialFinal(StringBuilder uriRequest, DateRangeVr dateRange)
        {
            addUriParameter(uriRequest, "DataInicial", dateRange.StartDate.toStringUrlSafe());
            addUriParameter(uriRequest, "DataFinal", dateRange.EndDate.toStringUrlSafe());
        }

        public static void addUriParameterSkipTake(StringBuilder uriRequest, int skip, int take)
        {
            addUriParameter(uriRequest, "Skip", skip.ToString());
            addUriParameter(uriRequest, "Take", take.ToString());
        }
        #endregion

        protected void modDebug()
        {

        }
    }
}
