using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Util.Exceptions;
using Util.Extensions;

namespace ApiStonePos
{
    /// <summary>
    /// Base of the providers. Orders for the POS go to the payments service (UrlPagamentos) with the
    /// store's secret key as Basic user; the payments the POS reported are read from the back
    /// office (UrlBackOffice). A reply outside 2xx becomes ExceptionFP with the status code and the
    /// body.
    /// </summary>
    public class Api
    {
        public static string UrlPagamentos = "https://api.pagar.me/core/v5/";
        public static string UrlBackOffice = "https://api.example/stonepos/";

        public TimeSpan TIMEOUT = TimeSpan.FromSeconds(60);

        protected readonly string chave;

        public Api(string chave = null)
        {
            this.chave = chave;
        }

        protected T request<T>(HttpMethod method, string url, object body = null) where T : new()
        {
            using (var client = new HttpClient { Timeout = TIMEOUT })
            {
                if (chave.isNotEmpty())
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(chave + ":")));

                var message = new HttpRequestMessage(method, url);
                if (body != null)
                    message.Content = new StringContent(JsonConvert.SerializeObject(body, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }), Encoding.UTF8, "application/json");

                using (var response = client.SendAsync(message).Result)
                {
                    string responseBody = response.Content.ReadAsStringAsync().Result;
                    if (!response.IsSuccessStatusCode)
                        throw new ExceptionFP($"{response.StatusCode.toInt()} - {responseBody}");
                    return responseBody.isEmpty() ? new T() : JsonConvert.DeserializeObject<T>(responseBody) ?? new T();
                }
            }
        }
    }
}
