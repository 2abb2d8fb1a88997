/*
 * Wraps blocking HTTP calls to the store REST API. Callers build the address in a StringBuilder
 * with addUriPath and addUriParameter, then call requestGet, requestPost, requestPut or
 * requestDelete; these serialize the optional model to JSON and pass it to makeRequest, while list
 * endpoints go through requestGetList. Each call gets a new HttpClient from createHttpClient,
 * which reads the access token from the ConnectionNuvemShopCore singleton, so the token must be
 * set first for authenticated calls. Every response body is logged through
 * ToolNuvemShop.saveLogRequest, then turned into the requested response type or into an exception.
 */
using ApiNuvemShop.Enums;
using ApiNuvemShop.Exceptions;
using ApiNuvemShop.Model;
using ApiNuvemShop.Response;
using ApiNuvemShop.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace ApiNuvemShop
{
    public class Api
    {
        #region Attributes

        /// <summary>
        /// Applied to each client in makeRequest only; requestGetList leaves the HttpClient default
        /// timeout. The field is public and mutable, so a change affects later calls made through
        /// this instance.
        /// </summary>
        public TimeSpan TIMEOUT = TimeSpan.FromSeconds(30);

        /// <summary>
        /// makeRequest accepts a response only when its status is in this list. A status that
        /// passes IsSuccessStatusCode but is missing here falls through to the error branches.
        /// </summary>
        List<int> successStatuses = new()
        {
            StatusCode.Ok.toInt(),
            StatusCode.Created.toInt(),
            StatusCode.AlreadyReported.toInt(),
        };

        /// <summary>
        /// Statuses in this list become ApiRequestException carrying the raw body. Other failing
        /// statuses get the generic ExceptionFP unless the body holds the error marker.
        /// </summary>
        List<int> clientErrorStatuses = new()
        {
            StatusCode.BadRequest.toInt(),
            StatusCode.UnprocessableEntity.toInt(),
            StatusCode.NotFound.toInt()
        };

        #endregion Attributes

        #region Methods

        /// <summary>
        /// Picks the HttpClient call from the method. Any method other than Post, Put, Get or
        /// Delete is sent as PATCH with the content. Get and Delete send no body. jsonParameter is
        /// used only for the log entry.
        /// </summary>
        T makeRequest<T>(HttpMethod method, HttpContent content, StringBuilder requestUri, string jsonParameter = "")
                        where T : BaseResponseNuvemShop, new()
        {
            using (var client = createHttpClient())
            {
                // Blocks the calling thread for half a second before every request, so ten
                // sequential calls take at least five seconds.
                Thread.Sleep(500);

                client.Timeout = TIMEOUT;
                // ServicePointManager settings are process-wide, so these lines change behaviour
                // for all HTTP code in the process, not just this client.
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                var response = new HttpResponseMessage();

                // Result blocks until the task finishes. Network errors and timeouts therefore
                // surface wrapped in an AggregateException rather than as the exceptions thrown
                // below.
                if (method.Equals(HttpMethod.Post))
                    response = client.PostAsync(requestUri.ToString(), content).Result;
                else if (method.Equals(HttpMethod.Put))
                    response = client.PutAsync(requestUri.ToString(), content).Result;
                else if (method.Equals(HttpMethod.Get))
                    response = client.GetAsync(requestUri.ToString()).Result;
                else if (method.Equals(HttpMethod.Delete))
                    response = client.DeleteAsync(requestUri.ToString()).Result;
                else
                    response = client.PatchAsync(requestUri.ToString(), content).Result;

                using (var responseResult = response)
                {
                    HttpContent httpContent = responseResult.Content;
                    // The whole body is read before the status is judged, so it can be logged and
                    // scanned for the error marker even on failure.
                    string responseBody = httpContent.ReadAsStringAsync().Result;
                    ToolNuvemShop.saveLogRequest(requestUri.ToString(), jsonParameter, responseBody);
                    // All three tests must pass. For example, a 200 response whose body contains
                    // {"error":" skips this branch and is thrown as ApiRequestException with code
                    // 200.
                    if (responseResult.IsSuccessStatusCode && successStatuses.Contains(((int)responseResult.StatusCode)) && !responseBody.Contains("{\"error\":\""))
                    {
                        // When deserialization yields null, a default-constructed T is returned,
                        // so this path never hands callers a null.
                        return getResponse<T>(responseBody) ?? new T();
                    }
                    else if (clientErrorStatuses.Contains(((int)responseResult.StatusCode)) || responseBody.Contains("{\"error\":\""))
                    {
                        // Only message is filled, with the unparsed body; code, description and
                        // name keep their ErrorResponse defaults.
                        throw new ApiRequestException(((int)responseResult.StatusCode), new ErrorResponse()
                        {
                            message = responseBody
                        });
                    }
                    else
                    {
                        // Reached for statuses outside both lists, such as Unauthorized or
                        // InternalServerError, when no error marker is present. The status and
                        // body are not included; they appear only in the log.
                        throw new ExceptionFP("Houve uma falha no envio da requisição.");
                    }
                }
            }
        }

        /// <summary>
        /// A null request gives an empty body and an empty log entry. Otherwise the model is
        /// serialized with null properties dropped and encoded as ASCII. makeRequest's Get branch
        /// sends no content, so that JSON reaches only the log.
        /// </summary>
        public T requestGet<T, K>(StringBuilder requestUri, K request = null)
                                    where T : BaseResponseNuvemShop, new()
                                    where K : ModelBaseNuvemShop, new()
        {
            try
            {
                HttpContent content = new StringContent("");
                var jsonParameter = string.Empty;
                if (request != null)
                {
                    jsonParameter = JsonConvert.SerializeObject(request, Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                    content = new StringContent(jsonParameter, Encoding.ASCII, ContentType.ApplicationJson.toStringDescription());
                }
                return makeRequest<T>(HttpMethod.Get, content, requestUri, jsonParameter);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Fetches a JSON array through its own client: no TIMEOUT, no error-marker check, and an
        /// Accept-Charset header added. Any status outside successStatuses throws ExceptionFP with
        /// text such as "404 - Not Found".
        /// </summary>
        protected List<T> requestGetList<T>(StringBuilder requestUri) where T : BaseResponseNuvemShop, new()
        {
            try
            {
                // Same half-second blocking pause as makeRequest.
                Thread.Sleep(500);
                HttpContent content = new StringContent("");
                using HttpClient client = createHttpClient();
                client.DefaultRequestHeaders.AcceptCharset.Add(new StringWithQualityHeaderValue("utf-8"));
                using (var response = client.GetAsync(requestUri.ToString()).Result)
                {
                    HttpContent httpContent = response.Content;
                    string responseBody = httpContent.ReadAsStringAsync().Result;
                    ToolNuvemShop.saveLogRequest(requestUri.ToString(), string.Empty, responseBody);
                    if (response.IsSuccessStatusCode && successStatuses.Contains(response.StatusCode.toInt()))
                    {
                        var headers = response.Headers;
                        var totalCount = 0;
                        // The header's first value is parsed with toInt; if the header is absent,
                        // the total stays 0.
                        if (headers.TryGetValues("X-Total-Count", out var values))
                            totalCount = values.First().toInt();

                        var lista = getResponseList<T>(responseBody);
                        // Every item gets the same total, which describes the whole result set
                        // rather than this page. For example, a header of 57 on a page of 10 items
                        // sets itemsTotal to 57 on each of the 10. An empty page has nothing to
                        // carry the total.
                        lista.ForEach(i => i.itemsTotal = totalCount);
                        return lista;
                    }
                    else
                    {
                        throw new ExceptionFP(string.Format("{0} - {1}", response.StatusCode.toInt(), response.ReasonPhrase));
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The model is serialized as UTF-8 JSON with nulls dropped. A non-null multiPartContent
        /// replaces that body entirely, but the JSON is still written to the log. A null request
        /// with no multipart sends an empty string body.
        /// </summary>
        public T requestPost<T, K>(StringBuilder requestUri, K request, MultipartFormDataContent multiPartContent = null)
                                    where T : BaseResponseNuvemShop, new()
                                    where K : ModelBaseNuvemShop, new()
        {
            try
            {
                HttpContent content = new StringContent("");
                var jsonParameter = string.Empty;
                if (request != null)
                {
                    jsonParameter = JsonConvert.SerializeObject(request, Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                    content = new StringContent(jsonParameter, Encoding.UTF8, "application/json");
                }
                return makeRequest<T>(HttpMethod.Post, multiPartContent ?? content, requestUri, jsonParameter);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Works like requestPost, but request may be omitted, in which case the body is empty
        /// unless multipart content is supplied.
        /// </summary>
        public T requestPut<T, K>(StringBuilder requestUri, K request = null, MultipartFormDataContent multiPartContent = null)
                                    where T : BaseResponseNuvemShop, new()
                                    where K : ModelBaseNuvemShop, new()
        {
            try
            {
                HttpContent content = new StringContent("");
                var jsonParameter = string.Empty;
                if (request != null)
                {
                    jsonParameter = JsonConvert.SerializeObject(request, Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                    content = new StringContent(jsonParameter, Encoding.UTF8, ContentType.ApplicationJson.toStringDescription());
                }
                return makeRequest<T>(HttpMethod.Put, multiPartContent ?? content, requestUri, jsonParameter);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The empty content is handed over, but makeRequest's Delete branch does not send it. The
        /// log records an empty request.
        /// </summary>
        public T requestDelete<T>(StringBuilder requestUri) where T : BaseResponseNuvemShop, new()
        {
            return makeRequest<T>(HttpMethod.Delete, new StringContent(""), requestUri);
        }

        /// <summary>
        /// Both helpers pass straight to the static JSON readers on ModelBaseNuvemShop. makeRequest
        /// replaces a null single result with a new T.
        /// </summary>
        T getResponse<T>(string responseBody)
        {
            return ModelBaseNuvemShop.fromJson<T>(responseBody);
        }

        List<T> getResponseList<T>(string responseBody)
        {
            return ModelBaseNuvemShop.fromJsonList<T>(responseBody);
        }

        /// <summary>
        /// Each call builds a new handler and client with gzip and deflate decompression and a JSON
        /// Accept header. The caller owns the client and must dispose it, as makeRequest and
        /// requestGetList do with using.
        /// </summary>
        public HttpClient createHttpClient()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            HttpClientHandler handler = new()
            {
                AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate
            };

            var httpClient = new HttpClient(handler);
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            // The user-agent header is added only while the logged-in user has a Filial set.
            if (Entity.Login.get.Filial != null)
                httpClient.DefaultRequestHeaders.Add("user-agent", "MibeVio");
            // The raw token goes in a header named Authentication. With an empty token the request
            // is sent without it.
            if(ConnectionNuvemShopCore.singleton.isValidAccessToken)
                httpClient.DefaultRequestHeaders.Add("Authentication", ConnectionNuvemShopCore.singleton.AccessToken);
            return httpClient;
        }

        /// <summary>
        /// Adds a slash before each segment; for example, appending "products" and then "12" to a
        /// base address gives base/products/12.
        /// </summary>
        public static void addUriPath(StringBuilder requestUri, string value) => requestUri.Append("/" + value);

        /// <summary>
        /// The first parameter is added with "/?" and later ones with "&amp;". For example,
        /// base/products with page=2 then per_page=50 becomes
        /// base/products/?page=2&amp;per_page=50. Values are appended as given, without URL
        /// encoding.
        /// </summary>
        protected void addUriParameter(StringBuilder requestUri, string parameter, string value)
        {
            if (requestUri.ToString().Contains("?"))
                requestUri.Append("&" + parameter + "=" + value);
            else
                requestUri.Append("/?" + parameter + "=" + value);
        }

        #endregion Methods
    }
}
