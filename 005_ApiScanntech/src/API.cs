/*
 * Sends JSON requests over HTTP to a list of configured base URLs and turns the replies into
 * response objects or thrown ExceptionFP errors. Callers build the address in a StringBuilder with
 * the static add* helpers, starting from MovimientoUrl or PromocionUrl. They then pass it to
 * request or requestList, which each create a fresh HttpClient, block on the result, log the
 * exchange and map the status code. URL and ActiveUrl are static, so every API instance shares one
 * current base URL. Constructing an API restarts at the first configured URL, and a cancelled call
 * moves all instances to the next one until the list runs out.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using ApiScanntech.Enums;
using ApiScanntech.Models;
using ApiScanntech.Providers;
using ApiScanntech.Response;
using ApiScanntech.Utilities;
using Entity;
using Newtonsoft.Json;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace ApiScanntech
{
    public class API
    {
        public static string USERNAME_PRODUCAO = "integrador_prod@company.example";
        public static string PASSWORD_PRODUCAO = "<PASSWORD_PRODUCAO>";

        public static string DEFAULT_URLS__SANDBOX_PRODUCAO = "http://parceiro.scanntech.com;" +
                                                              "http://parceiro1.scanntech.com;" +
                                                              "http://parceiro2.scanntech.com";
        
        public static string DEFAULT_URLS_SANDBOX = "http://br.homo.apipdv.scanntech.com;" +
                                                    "http://br.homo.apipdv.scanntech.com;" +
                                                    "http://br.homo.apipdv.scanntech.com";

        public static string USERNAME_SANDBOX = "integrador_test@company.example";
        public static string PASSWORD_SANDBOX = "<PASSWORD_SANDBOX>";

        /// <summary>
        /// Static initializers run once, when the type is first used, so USERNAME and PASSWORD
        /// reflect ModoDebug as it was at that moment; changing ModoDebug later does not switch
        /// them.
        /// </summary>
        public static string USERNAME = ConnectionScanntechCore.get.ModoDebug ? USERNAME_SANDBOX : USERNAME_PRODUCAO;

        public static string PASSWORD = ConnectionScanntechCore.get.ModoDebug ? PASSWORD_SANDBOX : PASSWORD_PRODUCAO;
        /// <summary>
        /// Current base URL, set by the constructor and replaced by getBaseUrl on each failover;
        /// while it is null, MovimientoUrl and PromocionUrl consist of just their path, since
        /// concatenating null adds nothing.
        /// </summary>
        public static string URL = null;

        public static string MovimientoUrl => URL + "/api-minoristas/api/v2/";

        public static string PromocionUrl => URL + "/pmkt-rest-api/";
        
        /// <summary>
        /// Index into ConnectionScanntechCore.get.Urls of the URL in use; null means none has been
        /// picked yet, so the next getBaseUrl call starts at index 0.
        /// </summary>
        public static int? ActiveUrl = null;
        
        /// <summary>
        /// Applied to each client in request and requestList; when a call is cancelled and the
        /// exception's token reports cancellation, as can happen when this span elapses, the catch
        /// blocks retry on the next base URL.
        /// </summary>
        public System.TimeSpan TIMEOUT = System.TimeSpan.FromSeconds(40);

        /// <summary>
        /// Status codes treated as success; a 2xx code outside this list falls through to the
        /// ExceptionFP at the end of the try.
        /// </summary>
        private List<int> successStatuses = new List<int>()
        {
            EnumExtension.toInt(STATUS_CODE.OK),
            EnumExtension.toInt(STATUS_CODE.ALREADY_REPORTED)
        };

        /// <summary>
        /// Resetting ActiveUrl before getBaseUrl makes a new instance start at the first configured
        /// URL, and since both fields are static this affects every instance; with no URLs
        /// configured getBaseUrl throws and construction fails.
        /// </summary>
        public API()
        {
            ActiveUrl = null;
            URL = getBaseUrl();
        }

        /// <summary>
        /// Sends one request and maps the reply to T: listed success codes return the parsed body,
        /// or an empty T if parsing yields null; 400 returns a new T carrying only a generic
        /// invalid-data appErrorCode; 401 returns a T with a credentials appErrorCode; any other
        /// status throws. Callers check hasError or call validResponse on the result. Any method
        /// other than POST is sent as GET, and the serialized body is still logged.
        /// </summary>
        public T request<T, K>(HttpMethod method, StringBuilder requestUri, K request = null)
            where T : BaseResponseScanntech, new()
            where K : ModelBaseScanntech, new()
        {
            string body = string.Empty;
            try
            {
                // An empty content object stands in when there is no request model, so the POST
                // call always has content to send.
                var content = new StringContent("");
                if (request != null)
                {
                    body = JsonConvert.SerializeObject(request);
                    content = new StringContent(body, System.Text.Encoding.UTF8, "application/json");
                }

                // A new client and handler per call; disposing the client after the response is
                // read also disposes the handler it was built with.
                using (var client = createHttpClient())
                {
                    client.Timeout = TIMEOUT;
                    // .Result blocks the calling thread and wraps failures, including
                    // cancellations, in AggregateException, which the first catch handles.
                    using (HttpResponseMessage response = method.Equals(HttpMethod.Post) 
                        ? client.PostAsync(requestUri.ToString(), content).Result 
                        : client.GetAsync(requestUri.ToString()).Result)
                    {
                        HttpContent responseContent = response.Content;
                        string json = responseContent.ReadAsStringAsync().Result;
                        
                        // Logged before the status is examined, so every reply, failures included,
                        // is recorded when verbose mode is on.
                        ToolScanntech.saveLogRequest(requestUri.ToString(), body, $"{(int)response.StatusCode} - {json}");
                        
                        // && binds tighter than ||, so this reads (2xx and listed) or 400; 400
                        // enters the branch so its body can be parsed and logged.
                        if (response.IsSuccessStatusCode && successStatuses.Contains((int) response.StatusCode)
                            || response.StatusCode.Equals(HttpStatusCode.BadRequest))
                        {
                            T resp = getResponse<T>(json) ?? new T();
                            var responseObj = resp;
                            // For 400 the parsed body is only written to the log together with the
                            // request; the caller gets a fresh T whose only set field is
                            // appErrorCode.
                            if (response.StatusCode.Equals(HttpStatusCode.BadRequest))
                            {
                                ToolScanntech.saveLog(new ScanntechLog(request, responseObj));
                                T errorResponse = new T();
                                errorResponse.appErrorCode = "Os dados enviados são inválidos";
                                return errorResponse;
                            }

                            return responseObj;
                        }
                        else if (response.StatusCode.Equals(HttpStatusCode.Unauthorized))
                        {
                            T errorResponse = new T();
                            errorResponse.appErrorCode = "Usuário ou senha Scanntech incorretos. Verifique as configurações.";
                            return errorResponse;
                        }

                        // Thrown inside the try, this ExceptionFP is caught by the general catch
                        // below, logged a second time and rethrown through getInnerException.
                        throw new ExceptionFP("Houve uma falha no envio da requisição.");
                    }
                }
            }
            catch (System.AggregateException e)
            {
                ToolScanntech.saveLogRequest(requestUri.ToString(), body, e.getCompleteExceptionMessage());
                // Only a cancelled task whose token reports cancellation triggers failover.
                // getBaseUrl advances ActiveUrl and, once the list is exhausted, throws
                // ExceptionFP, which leaves this catch without reaching the one below. With three
                // URLs the constructor uses index 0, two cancellations move to 1 and 2, and a
                // third makes getBaseUrl throw.
                if ((e.InnerException as System.Threading.Tasks.TaskCanceledException)?.CancellationToken.IsCancellationRequested == true)
                {
                    var previousUrl = URL;
                    URL = getBaseUrl();
                    // The caller's StringBuilder is edited in place: the old base prefix is
                    // swapped for the new URL, so the path and query survive; an address not
                    // starting with the old base is resent unchanged.
                    if (!string.IsNullOrEmpty(previousUrl) && requestUri.ToString().StartsWith(previousUrl))
                        requestUri.Remove(0, previousUrl.Length).Insert(0, URL);
                    // Recursion is bounded by the number of configured URLs, because getBaseUrl
                    // throws after the last one.
                    return request<T, K>(method, requestUri, request);
                }
                
                // Other aggregate failures are rethrown as the AggregateException itself, not as
                // its inner exception.
                throw e;
            }
            catch (System.Exception e)
            {
                ToolScanntech.saveLogRequest(requestUri.ToString(), body, e.getCompleteExceptionMessage());
                throw e.getInnerException();
            }
            
        }
        
        /// <summary>
        /// Same flow as request, for replies whose body is a JSON array. Unlike request, a 400
        /// returns whatever its body parses to as a list, or an empty list if that yields null. A
        /// 401 returns a one-element list holding the credentials error, so callers must inspect
        /// the items for appErrorCode.
        /// </summary>
        public List<T> requestList<T, K>(HttpMethod method, StringBuilder requestUri, K request = null)
            where T : BaseResponseScanntech, new()
            where K : ModelBaseScanntech, new()
        {
            string body = string.Empty;
            try
            {
                var content = new StringContent("");
                if (request != null)
                {
                    body = JsonConvert.SerializeObject(request);
                    content = new StringContent(body, System.Text.Encoding.UTF8, "application/json");
                }

                using (var client = createHttpClient())
                {
                    client.Timeout = TIMEOUT;
                    using (HttpResponseMessage response = method.Equals(HttpMethod.Post) 
                        ? client.PostAsync(requestUri.ToString(), content).Result 
                        : client.GetAsync(requestUri.ToString()).Result)
                    {
                        HttpContent responseContent = response.Content;
                        string json = responseContent.ReadAsStringAsync().Result;
                        
                        ToolScanntech.saveLogRequest(requestUri.ToString(), body, $"{(int)response.StatusCode} - {json}");
                        
                        if (response.IsSuccessStatusCode && successStatuses.Contains((int) response.StatusCode)
                            || response.StatusCode.Equals(HttpStatusCode.BadRequest))
                            return getResponseList<T>(json) ?? new List<T>();
                        if (response.StatusCode.Equals(HttpStatusCode.Unauthorized))
                            return new List<T>{ new T { appErrorCode = "Usuário ou senha Scanntech incorretos. Verifique as configurações."}};

                        throw new ExceptionFP("Houve uma falha no envio da requisição.");
                    }
                }
            }
            catch (System.AggregateException e)
            {
                ToolScanntech.saveLogRequest(requestUri.ToString(), body, e.getCompleteExceptionMessage());
                if ((e.InnerException as System.Threading.Tasks.TaskCanceledException)?.CancellationToken.IsCancellationRequested == true)
                {
                    var previousUrl = URL;
                    URL = getBaseUrl();
                    if (!string.IsNullOrEmpty(previousUrl) && requestUri.ToString().StartsWith(previousUrl))
                        requestUri.Remove(0, previousUrl.Length).Insert(0, URL);
                    // Same bounded failover as in request, rewriting the same StringBuilder.
                    return requestList<T, K>(method, requestUri, request);
                }
                
                throw e;
            }
            catch (System.Exception e)
            {
                ToolScanntech.saveLogRequest(requestUri.ToString(), body, e.getCompleteExceptionMessage());
                throw e.getInnerException();
            }
            
        }

        /// <summary>
        /// Both delegate to ModelBaseScanntech; the callers replace a null result with an empty T
        /// or list.
        /// </summary>
        private T getResponse<T>(string responseBody) => ModelBaseScanntech.fromJson<T>(responseBody);
        private List<T> getResponseList<T>(string responseBody) => ModelBaseScanntech.fromJsonList<T>(responseBody);

        /// <summary>
        /// Advances ActiveUrl and returns the URL at that index: null becomes 0, otherwise it is
        /// incremented. When the index reaches Urls.Count it is reset to null before throwing, so
        /// the next call starts again at 0. With two URLs the constructor picks 0, the first
        /// failover picks 1, and the second computes 2, resets and throws.
        /// </summary>
        private static string getBaseUrl()
        {
            var defaultUrl = ConnectionScanntechCore.get.Urls;
            
            ActiveUrl = ActiveUrl == null ? 0 : ++ActiveUrl;
            if (ActiveUrl >= defaultUrl.Count)
            {
                ActiveUrl = null;
                throw new ExceptionFP("Esgotadas tentativas de envio. Tente novamente em alguns instantes.");
            }

            var url = defaultUrl[(int)ActiveUrl];
            
            return url;
        }

        /// <summary>
        /// Builds a client that accepts gzip and deflate and asks for JSON. It sends Basic
        /// credentials from getHttpAuthorization and the pdv-version and backend-version headers,
        /// all read from the shared configuration at each creation, so changes there apply to the
        /// next request.
        /// </summary>
        public HttpClient createHttpClient()
        {
            var handler = new HttpClientHandler()
            {
                AutomaticDecompression = System.Net.DecompressionMethods.GZip | System.Net.DecompressionMethods.Deflate
            };

            var client = new HttpClient(handler);
            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", ConnectionScanntechCore.get.getHttpAuthorization());
            client.DefaultRequestHeaders.Add("pdv-version", ConnectionScanntechCore.get.PdvVersion);  
            client.DefaultRequestHeaders.Add("backend-version", ConnectionScanntechCore.get.BackendVersion);  
            return client;
        }

        /// <summary>
        /// Lets ProviderFactory append the path pieces for the given request type to requestUri.
        /// </summary>
        protected void addRequestPathParameters(StringBuilder requestUri, REQUEST_TYPE requestType)
        {
            ProviderFactory.makePathFactory(requestUri, requestType);
        }

        public static void addUriEndPoint(StringBuilder requestUri, string endPoint)
        {
            // A null endPoint appends nothing.
            requestUri.Append(endPoint ?? "");
        }
        
        public static void addUriPathParameter(StringBuilder requestUri, string parameter, string value)
        {
            // Appends name/value/, for example minoristas and 5 give minoristas/5/; the trailing
            // slash lets the next segment follow directly.
            requestUri.Append(parameter + "/" + value + "/");
        }
        
        public static void addUriQueryParameter(StringBuilder requestUri, string parameter, string value)
        {
            // Picks the separator by searching the whole address for a question mark: the first
            // parameter gets ?, later ones &, so appending a=1 then b=2 to base gives
            // base?a=1&b=2.
            requestUri.Append((requestUri.ToString().Contains("?") ? "&" : "?") + parameter + "=" + value);
        }
        
        public static void addEmpresaAndLocalParameters(StringBuilder requestUri)
        {
            // Produces minoristas/{IdEmpresa}/locales/{IdLocal}/ from the shared configuration.
            API.addUriPathParameter(requestUri, ConnectionScanntechCore.get.getIdEmpresaParameter(), ConnectionScanntechCore.get.IdEmpresa.ToString());
            API.addUriPathParameter(requestUri, ConnectionScanntechCore.get.getIdLocalParameter(), ConnectionScanntechCore.get.IdLocal.ToString());
        }
        
    }
}
