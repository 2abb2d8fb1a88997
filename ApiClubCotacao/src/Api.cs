/*
 * Sends one JSON request to the quotation service and reads its reply as the asked type. The host
 * and the token come from the shared ConnectionClubCotacaoCore, so a token set there is used by
 * every later call.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Util.Exceptions;
using Util.Extensions;

namespace ApiClubCotacao
{
    /// <summary>
    /// Base of the providers: JSON to ConnectionClubCotacaoCore.get.Host with the token as bearer;
    /// a reply outside 2xx becomes ExceptionFP with the status code and the body.
    /// </summary>
    public class Api
    {
        public TimeSpan TIMEOUT = TimeSpan.FromSeconds(60);

        protected T request<T>(HttpMethod method, string path, object body = null) where T : new()
        {
            using (var client = new HttpClient { Timeout = TIMEOUT })
            {
                // While the token is empty, for example before login, the request goes out with no
                // Authorization header.
                if (ConnectionClubCotacaoCore.get.TokenClubCotacao.isNotEmpty())
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", ConnectionClubCotacaoCore.get.TokenClubCotacao);

                var message = new HttpRequestMessage(method, ConnectionClubCotacaoCore.get.Host.TrimEnd('/') + "/" + path);
                if (body != null)
                    message.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");

                using (var response = client.SendAsync(message).Result)
                {
                    string responseBody = response.Content.ReadAsStringAsync().Result;
                    if (!response.IsSuccessStatusCode)
                        throw new ExceptionFP($"{response.StatusCode.toInt()} - {responseBody}");
                    // An empty body, or one that parses to null, yields a new T rather than null.
                    return responseBody.isEmpty() ? new T() : JsonConvert.DeserializeObject<T>(responseBody) ?? new T();
                }
            }
        }
    }
}
