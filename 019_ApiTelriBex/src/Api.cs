/*
 * Sends HTTP requests to the TelriBex server and maps their JSON replies onto models derived from
 * BaseResponse. Providers build a URI in a StringBuilder that starts from getUrl and grows through
 * addUriPath, addUriToken and adduri, then call requestGet, requestPost or requestDelete. GET
 * requests run directly, while POST and DELETE go through makeRequest, which adds a fixed pause
 * and turns timeouts into a separate exception. Each call creates and disposes its own HttpClient,
 * so ConnectionTelriBexCore must hold the host and token before the first request. Each reply body
 * goes to ToolTelriBex.saveLogRequest before its status is checked.
 */
using ApiGalnoVia.Exceptions;
using ApiTelriBex.Exceptions;
using ApiTelriBex.Models;
using ApiTelriBex.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Util;
using Util.Extensions;

namespace ApiTelriBex
{
    /// <summary>
    /// Base for every provider. Builds requests from the host and token in ConnectionTelriBexCore,
    /// logs each response, and turns failures into ApiRequestException.
    /// </summary>
    public class Api
    {
        /// <summary>
        /// Only requestGet reads this list; a 2xx reply whose code is not listed skips
        /// deserialization and falls through to the error branch.
        /// </summary>
        public List<int> listSuccessStatusCode = new List<int>() { Enums.StatusCode.Ok.toInt(), Enums.StatusCode.Create.toInt(), Enums.StatusCode.Accepted.toInt() };

        /// <summary>
        /// Returns the configured host unchanged; every provider uses it as the first part of its
        /// request URI.
        /// </summary>
        public static string getUrl()
        {
            return ConnectionTelriBexCore.get.Host;
        }

        /// <summary>
        /// Builds a new client with its own handler on each call, and the caller disposes it. The
        /// Authorization header carries the raw token text with no scheme prefix, and requests time
        /// out after one minute.
        /// </summary>
        public HttpClient createHttpClient()
        {
            var handler = new HttpClientHandler()
            {
                AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate
            };

            var httpClient = new HttpClient(handler);
            // new Uri throws UriFormatException when Host is empty or not absolute, so an unset
            // connection fails here before anything is sent.
            httpClient.BaseAddress = new Uri(ConnectionTelriBexCore.get.Host);
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(Enumerators.ContentType.Json.toStringDescription()));
            httpClient.Timeout = TimeSpan.FromMinutes(1);
            httpClient.DefaultRequestHeaders.Add("Authorization", ConnectionTelriBexCore.get.TokenTelriBex.ToString());

            // This is a process-wide setting that changes the protocol for every ServicePoint
            // connection in the application, not only for this client.
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            return httpClient;
        }

        #region Meétodos privados da TelriBex

        /// <summary>
        /// Blocks on .Result and checks in this order: a listed success code returns the
        /// deserialized model, 404 returns null, a body that parses as ErrorResponse throws
        /// ApiRequestException with that body, and anything else throws ApiRequestException with
        /// the raw text. Example: a 404 on OrderBy?orderId=9 returns null instead of throwing.
        /// </summary>
        protected T requestGet<T>(StringBuilder requestUri) where T : BaseResponse, new()
        {
            try
            {
                var emptyContent = new StringContent("");
                using (var httpClient = this.createHttpClient())
                using (var response = httpClient.GetAsync(requestUri.ToString()).Result)
                {
                    var responseContent = response.Content;
                    var responseString = responseContent.ReadAsStringAsync().Result;

                    // The reply is logged before the status check, so failed replies are recorded
                    // too.
                    ToolTelriBex.saveLogRequest(requestUri.ToString(), responseString);

                    if (response.IsSuccessStatusCode && listSuccessStatusCode.Contains(response.StatusCode.toInt()))
                        return this.getResponse<T>(responseString);

                    if (response.StatusCode.Equals(HttpStatusCode.NotFound))
                        return default(T);

                    if (responseString.TryParseJson(out ErrorResponse resultElneMexResponse))
                        throw new ApiRequestException(response.StatusCode.toInt(), resultElneMexResponse);

                    throw new ApiRequestException(response.StatusCode.toInt(), responseString);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Retries on any exception, including ApiRequestException for client errors, for up to ten
        /// attempts with a two-second pause after each failure; the tenth failure also waits before
        /// rethrowing. The body is serialized with default Newtonsoft settings, not ToJson, so
        /// property names keep their C# casing. Worst case is ten rounds of 500 ms + up to one
        /// minute + 2 s.
        /// </summary>
        public T requestPost<T, K>(StringBuilder uriRequest, K bodyRequest = null) where T : BaseResponse, new() where K : BaseEntity, new()
        {
            for (var attempts = 1; attempts <= 10; attempts++)
            {
                try
                {
                    return this.makeRequest<T>(HttpMethod.Post, uriRequest, JsonConvert.SerializeObject(bodyRequest));
                }
                catch
                {
                    // aguarda 2 segundos para tentar novamente
                    Thread.Sleep(2000);
                    if (attempts.Equals(10)) throw;
                }
            }

            return new T();
        }

        /// <summary>
        /// This list overload makes a single attempt with no retry loop.
        /// </summary>
        public T requestPost<T, K>(StringBuilder uriRequest, List<K> bodyRequest = null) where T : BaseResponse, new() where K : BaseEntity, new()
        {
            try
            {
                return this.makeRequest<T>(HttpMethod.Post, uriRequest, JsonConvert.SerializeObject(bodyRequest));
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Sends no body. Unlike requestGet, a 404 here throws ApiRequestException.
        /// </summary>
        public T requestDelete<T>(StringBuilder uriRequest) where T : BaseResponse, new()
        {
            try
            {
                return this.makeRequest<T>(HttpMethod.Delete, uriRequest, string.Empty);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Shared by the POST and DELETE paths. Any method other than Post, Put, Get or Delete is
        /// sent as PATCH. A success status is not checked against listSuccessStatusCode, and a null
        /// deserialization result becomes new T(), so success never returns null.
        /// </summary>
        private T makeRequest<T>(HttpMethod method, StringBuilder uriRequest, string objectBody) where T : BaseResponse, new()
        {
            //aguarda um tempo antes de fazer nova requisição para não deixa o numero de chamadas simultanêas mais baixa.
            Thread.Sleep(500);

            using (var httpClient = this.createHttpClient())
            {
                // Both ServicePointManager settings are global and affect every later connection
                // in the process.
                System.Net.ServicePointManager.Expect100Continue = true;
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                HttpContent content = new StringContent("");
                // An empty body goes out as an empty StringContent without the JSON content type.
                if (objectBody.isNotEmpty())
                    content = new StringContent(objectBody, Encoding.UTF8, Enumerators.ContentType.Json.toStringDescription());

                try
                {
                    HttpResponseMessage response = new HttpResponseMessage();
                    if (method.Equals(HttpMethod.Post))
                        response = httpClient.PostAsync(uriRequest.ToString(), content).Result;
                    else if (method.Equals(HttpMethod.Put))
                        response = httpClient.PutAsync(uriRequest.ToString(), content).Result;
                    else if (method.Equals(HttpMethod.Get))
                        response = httpClient.GetAsync(uriRequest.ToString()).Result;
                    else if (method.Equals(HttpMethod.Delete))
                        response = httpClient.DeleteAsync(uriRequest.ToString()).Result;
                    else
                        response = httpClient.PatchAsync(uriRequest.ToString(), content).Result;

                    using (response)
                    {
                        var responseContent = response.Content;
                        var responseString = responseContent.ReadAsStringAsync().Result;

                        // The three-argument overload also records the request body next to the
                        // reply.
                        ToolTelriBex.saveLogRequest(uriRequest.ToString(), objectBody, responseString);

                        if (response.IsSuccessStatusCode)
                            return this.getResponse<T>(responseString) ?? (new T());

                        if (responseString.TryParseJson(out ErrorResponse resultElneMexResponse))
                            throw new ApiRequestException(response.StatusCode.toInt(), resultElneMexResponse);

                        throw new ApiRequestException(response.StatusCode.toInt(), responseString);
                    }
                }
                catch (Exception e)
                {
                    // Blocking on .Result wraps failures in AggregateException, and a client
                    // timeout appears as an inner TaskCanceledException, reported as
                    // TimeoutApiRequestTelriBexException. Other exceptions, including the
                    // ApiRequestException thrown above, are rethrown as they are.
                    if (e.InnerException is TaskCanceledException)
                        throw new TimeoutApiRequestTelriBexException(e.InnerException.Message);

                    throw;
                }
            }
        }

        /// <summary>
        /// Goes through ModelBaseTelriBex.FromJson, so missing members and JSON nulls in the reply
        /// are ignored.
        /// </summary>
        private T getResponse<T>(string responseBody)
        {
            return ModelBaseTelriBex.FromJson<T>(responseBody);
        }

        #endregion

        #region Métodos públicos

        public static void addUriPath(StringBuilder uriRequest, string value)
        {
            uriRequest.Append(((uriRequest.ToString().Substring(uriRequest.Length - 1).Equals("/")) ? string.Empty : "/") + value);
        }

        /// <summary>
        /// Starts the query string, so call it once before adduri. Neither the parameter nor the
        /// value is URL-encoded.
        /// </summary>
        public static void addUriToken(StringBuilder requestUri, string parameter, string value)
        {
            requestUri.Append("?" + parameter + "=" + value);
        }

        /// <summary>
        /// Appends a further query pair after "&amp;", e.g. ?a=1 followed by &amp;b=2.
        /// </summary>
        public static void adduri(StringBuilder requesturi, string parameter, string value)
        {
            requesturi.Append("&" + parameter + "=" + value);
        }

        #endregion
    }
}
