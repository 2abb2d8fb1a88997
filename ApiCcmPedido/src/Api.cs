using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using Util.Exceptions;
using Util.Extensions;

namespace ApiCcmPedido
{
    /// <summary>
    /// Base of the providers. Every call is a POST of a JSON body naming the function ("funcao")
    /// to the service address plus the token; a reply outside 2xx becomes ExceptionFP with the
    /// status code and the body.
    /// </summary>
    public class Api
    {
        public TimeSpan TIMEOUT = TimeSpan.FromSeconds(60);

        protected string post(string url, object body)
        {
            using (var client = new HttpClient { Timeout = TIMEOUT })
            using (var response = client.PostAsync(url + ConnectionCcmPedidosCore.singleton.TokenCcmPedido, new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")).Result)
            {
                string responseBody = response.Content.ReadAsStringAsync().Result;
                if (!response.IsSuccessStatusCode)
                    throw new ExceptionFP($"{response.StatusCode.toInt()} - {responseBody}");
                return responseBody;
            }
        }

        protected T post<T>(string url, object body) where T : new()
        {
            string responseBody = post(url, body);
            return responseBody.isEmpty() ? new T() : JsonConvert.DeserializeObject<T>(responseBody) ?? new T();
        }
    }
}
