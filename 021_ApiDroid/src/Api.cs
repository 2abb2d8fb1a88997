/*
 * Builds, sends and parses HTTP calls for the response models in two modes, chosen by whether
 * UrlForWeb is empty. In the default mode, the request URI is resolved against the static URL, a
 * datatype query parameter and an X-Requested-With header are added, and the response body is read
 * as a JSON string that itself holds the object's JSON. In web mode, the URI must be absolute,
 * request bodies are camel-case JSON, and the body is parsed directly. Derived classes fill a
 * StringBuilder with addUriPath, addUriParameter or addRequestParameters, then call request,
 * requestPost or requestGetList, and each call builds a fresh HttpClient whose Authorization
 * header depends on the constructor used.
 */
using ApiDroid.Providers;
using ApiDroid.Util;
using EntityDroid.Util;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace ApiDroid {
    public class Api {
        #region Propriedades e Variaveis
        /// <summary>
        /// Sent as the raw Authorization header value whenever isLoadBalance is true; it takes
        /// precedence over PublicToken.
        /// </summary>
        internal const string TokenBotZalvonor = "YOUR_LOAD_BALANCE_TOKEN";

        /// <summary>
        /// Static, so every Api instance shares it; each run of the parameterless constructor
        /// overwrites URL, TOKEN and VERSION from ConnectionWSCore.get.
        /// </summary>
        public static string URL = "http://localhost";
        /// <summary>
        /// TOKEN and VERSION reach the server only as the token and droidVersion query parameters
        /// appended by addCommonUriParameter.
        /// </summary>
        public static Guid TOKEN = Guid.Empty;
        public static string VERSION = string.Empty;

        public HttpMessageHandler MessageHandler { private get; set; }
        /// <summary>
        /// A new Uri is built from URL on each read, so a later change to URL affects the next
        /// client; a malformed URL throws UriFormatException when createHttpClient runs in the
        /// default mode.
        /// </summary>
        protected static Uri EndPoint { get => new Uri(URL); }


        #region other version
        /// <summary>
        /// Applied to the client in request; the two web-mode constructors lower it to 60 seconds.
        /// </summary>
        public TimeSpan TIMEOUT = TimeSpan.FromSeconds(100);
        /// <summary>
        /// Empty selects the default mode; any other value switches body serialization, the
        /// datatype parameter, the base address and response parsing to web mode.
        /// </summary>
        public string UrlForWeb { get; set; } = string.Empty;
        public Guid PublicToken { get; set; } = Guid.Empty;
        public bool isLoadBalance = false;
        #endregion
        #endregion

        #region Construtores
        #region Contrutor para ionic
        /// <summary>
        /// Default-mode setup: copies the base URL, token and timeout from the shared
        /// ConnectionWSCore. A configured Timeout of 30 gives 30 seconds, while 0 or a negative
        /// value falls back to 100 seconds.
        /// </summary>
        public Api() {
            URL = ConnectionWSCore.get.getUrlConnection;
            TOKEN = ConnectionWSCore.get.Token;
            VERSION = "54";
            TIMEOUT = ConnectionWSCore.get.Timeout > 0 ? TimeSpan.FromSeconds(ConnectionWSCore.get.Timeout) : TimeSpan.FromSeconds(100);
        }
        #endregion
        #region other version
        /// <summary>
        /// Web mode with the load-balance Authorization value; urlEndPoint becomes the base that
        /// createDefaultUriPathWeb extends.
        /// </summary>
        public Api(string urlEndPoint) {
            isLoadBalance = true;
            UrlForWeb = urlEndPoint;
            TIMEOUT = TimeSpan.FromSeconds(60);
        }
        #endregion
        #region GalnoVia
        /// <summary>
        /// Web mode takes its base from HostGalnoVia. The publicToken goes into Authorization only
        /// when it is not Guid.Empty.
        /// </summary>
        public Api(Guid publicToken) {
            UrlForWeb = ConnectionWSCore.get.HostGalnoVia;
            PublicToken = publicToken;
            TIMEOUT = TimeSpan.FromSeconds(60);
            modDebug();
        }
        #endregion
        #endregion

        #region Métodos Request
        /// <summary>
        /// GET shorthand that passes no body.
        /// </summary>
        protected T request<T>(StringBuilder requestUri) where T : BaseResponseDroid, new() => request<T>(HttpMethod.Get, requestUri);
        /// <summary>
        /// A null body is sent as an empty string; otherwise the entity is serialized with ToJson
        /// in the default mode or the camel-case ToJsonWeb in web mode and sent as UTF-8
        /// application/json. A serialization failure arrives here as ApiInvalidException.
        /// </summary>
        protected T requestPost<T, K>(StringBuilder uriRequest, K bodyRequest) where T : BaseResponseDroid, new() where K : BaseEntity, new() {
            try {
                HttpContent content = new StringContent(string.Empty);
                if (bodyRequest != null) {
                    var bodyContentJson = this.UrlForWeb.isEmpty() ? bodyRequest.ToJson() : bodyRequest.ToJsonWeb();
                    content = new StringContent(bodyContentJson, Encoding.UTF8, "application/json");
                }
                return request<T>(HttpMethod.Post, uriRequest, content);
            } catch {
                throw;
            }
        }
        #endregion
        #region Metodos
        #region Partes do request
        /// <summary>
        /// Central send path. Failures that happen before a status code exists, such as timeouts or
        /// connection errors, come out of the .Result calls as exceptions, and so do parse errors.
        /// A non-success status does not throw; instead it is returned as a new T carrying the body
        /// in Error, so callers test hasError().
        /// </summary>
        private T request<T>(HttpMethod method, StringBuilder requestUri, HttpContent content = null) where T : BaseResponseDroid, new() {
            try {
                ResponseType responseType = ResponseType.JSON;
                #region Config DomainServices
                if (UrlForWeb.isEmpty()) {
                    // This appends to the caller's StringBuilder, so sending the same builder
                    // twice adds the datatype parameter twice.
                    addUriParameter(requestUri, "datatype", responseType.ToString());
                    // Guarantees a non-null body for POST and PUT in the default mode.
                    content = content ?? new StringContent(string.Empty);
                }
                #endregion

                using (var client = createHttpClient()) {
                    client.Timeout = TIMEOUT;
                    HttpResponseMessage response = new HttpResponseMessage();

                    // Only POST, PUT, GET and DELETE are dispatched here.
                    if (method.Equals(HttpMethod.Post))
#pragma warning disable DF0034
                        response = client.PostAsync(requestUri.ToString(), content).Result;
#pragma warning restore DF0034
                    else if (method.Equals(HttpMethod.Put))
#pragma warning disable DF0034
                        response = client.PutAsync(requestUri.ToString(), content).Result;
#pragma warning restore DF0034
                    else if (method.Equals(HttpMethod.Get))
#pragma warning disable DF0034
                        response = client.GetAsync(requestUri.ToString()).Result;
#pragma warning restore DF0034
                    else if (method.Equals(HttpMethod.Delete))
#pragma warning disable DF0034
                        response = client.DeleteAsync(requestUri.ToString()).Result;
#pragma warning restore DF0034
                    // Disposes the response once its body has been read into a string.
                    using (response) {
                        HttpContent responseContent = response.Content;
                        string bodyResponse = responseContent.ReadAsStringAsync().Result;

                        if (response.IsSuccessStatusCode) {
                            T responseResult;
                            // The default mode needs the double decoding done in FromJson, while
                            // web mode parses the body as the object itself.
                            if (UrlForWeb == string.Empty) responseResult = getResponse<T>(responseType, bodyResponse);
                            else responseResult = getResponseForWeb<T>(bodyResponse);
                            // Both results record the exact URI sent, including any datatype
                            // parameter added above, and the raw body.
                            responseResult.HttpRequest = requestUri.ToString();
                            responseResult.JsonResponse = bodyResponse;
                            return responseResult;
                        } else {
                            // The new T keeps its constructor defaults, so its other fields are
                            // not filled from the error body.
                            T resultErro = new T();
                            resultErro.HttpRequest = requestUri.ToString();
                            resultErro.JsonResponse = bodyResponse;
                            resultErro.Error = bodyResponse;

                            return resultErro;
                        }
                    }
                }
            } catch (System.Exception ex) {
                throw;
            }
        }
        /// <summary>
        /// GET for a top-level JSON array, parsed straight into List&lt;T&gt; with no double
        /// decoding and no datatype parameter. Unlike request, a non-success status throws an
        /// Exception whose message is the response body, and the items get no HttpRequest or
        /// JsonResponse.
        /// </summary>
        protected List<T> requestGetList<T>(StringBuilder uriRequest) where T : BaseResponseDroid, new() {
            try {
                HttpContent content = new StringContent(string.Empty);
                using (var client = createHttpClient())
                using (var response = client.GetAsync(uriRequest.ToString()).Result) {
                    HttpContent responseContent = response.Content;

                    string bodyResponse = responseContent.ReadAsStringAsync().Result;

                    if (response.IsSuccessStatusCode) {
                        List<T> responseResult;
                        responseResult = getResponseList<T>(bodyResponse);
                        return responseResult;
                    } else {
                        throw new Exception(bodyResponse);
                    }
                }
            } catch (Exception ex) {
                throw;
            }
        }
        private List<T> getResponseList<T>(string bodyResponse) => ModelBaseDroid.fromJsonList<T>(bodyResponse);
        /// <summary>
        /// The Authorization header is chosen in order: the load-balance value, then PublicToken
        /// when it is not Guid.Empty, otherwise none. It is added raw, with no scheme prefix. In
        /// web mode no BaseAddress is set, so request URIs must already be absolute.
        /// </summary>
        private HttpClient createHttpClient() {
            var handlerClientHttp = new HttpClientHandler();
            var httpClient = new HttpClient(handlerClientHttp);
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            if (isLoadBalance) httpClient.DefaultRequestHeaders.Add("Authorization", TokenBotZalvonor);
            else if (GuidExtension.isValid(this.PublicToken)) httpClient.DefaultRequestHeaders.Add("Authorization", PublicToken.ToString());

            #region config DomainServices
            if (UrlForWeb.isEmpty()) {
                httpClient.BaseAddress = EndPoint;
                httpClient.DefaultRequestHeaders.Add("X-Requested-With", "XD");
            }
            #endregion

            return httpClient;
        }
        private T getResponse<T>(ResponseType responseType, string responseBody) => ModelBaseDroid.FromJson<T>(responseBody);
        private T getResponseForWeb<T>(string responseBody) => ModelBaseDroid.FromJsonForWeb<T>(responseBody);
        #endregion

        #region Adicionar Parâmetros
        protected void addCommonUriParameter(StringBuilder requestUri) {
            addUriParameter(requestUri, "token", TOKEN.ToString());
            addUriParameter(requestUri, "droidVersion", VERSION.ToString());
        }
        /// <summary>
        /// Common token and version parameters come first, then ProviderFactory.makeFactory
        /// receives the URI, request type and entity.
        /// </summary>
        protected void addRequestParameters(StringBuilder requestUri, RequestType requestType, ModelBaseDroid entity) {
            addCommonUriParameter(requestUri);
            ProviderFactory.makeFactory(requestUri, requestType, entity);
        }
        #endregion

        #region Adicionar other version
        /// <summary>
        /// Each value is URL-encoded. For example, "/a" plus (x,1) gives "/a?x=1", then plus (y,"2 &amp; 3")
        /// gives "/a?x=1&amp;y=2%20%26%203".
        /// </summary>
        public static void addUriParameter(StringBuilder requestUri, string parameter, string value) {
            var separator = requestUri.ToString().Contains("?") ? "&" : "?";
            // A null value becomes empty, so (z, null) appends "z="; the parameter name itself is
            // not escaped.
            requestUri.Append($"{separator}{parameter}={Uri.EscapeDataString(value ?? string.Empty)}");
        }
        /// <summary>
        /// Inserts "/" only when the builder does not already end with one. For example, "a/b" plus
        /// "c" gives "a/b/c", "a/b/" plus "c" also gives "a/b/c", and "a/b" plus "/c" gives
        /// "a/b//c". An empty builder throws ArgumentOutOfRangeException from Substring.
        /// </summary>
        public static void addUriPath(StringBuilder uriRequest, string value) => uriRequest.Append((uriRequest.ToString().Substring(uriRequest.Length - 1).Equals("/") ? string.Empty : "/") + value);

        private void modDebug() {

        }

        #endregion
        #endregion

        #region other version

        /// <summary>
        /// Usado para GalnoVia - order
        /// </summary>
        /// <param name="pathBaseForWeb"></param>
        /// <returns></returns>
        public StringBuilder createDefaultUriPathWeb(string pathBaseForWeb) {
            // Starts from UrlForWeb and appends pathBaseForWeb with a single separating slash,
            // producing the absolute URI that web-mode requests need.
            var urlBase = new StringBuilder(this.UrlForWeb);
            addUriPath(urlBase, pathBaseForWeb);
            return urlBase;
        }

        #endregion
    }
}
