using Entity;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using Util.Exceptions;
using Util.Extensions;

namespace ApiImendes
{
    /// <summary>
    /// Base of the providers: JSON posted to the tax data service at the address the bridge
    /// settings give for the version in use, identified by the branch's CNPJ (header login) and,
    /// in version 3, by the token the login call returned. A reply outside 2xx becomes ExceptionFP
    /// with the status code and the body.
    /// </summary>
    public class Api
    {
        /// <summary>
        /// Token of the version 3 login, sent on the calls that follow it.
        /// </summary>
        public static string Token = string.Empty;

        protected static string urlBase => Login.get.Bridge.getUrlBaseIntegracaoImendes();

        public static string cnpjFilial => new string((Login.get.Filial.CNPJ ?? string.Empty).Where(char.IsDigit).ToArray());

        protected T post<T>(string url, object body) where T : new()
        {
            using (var client = new HttpClient())
            {
                if (Login.get.Bridge.TimeoutImendes.isGreaterThanZero())
                    client.Timeout = TimeSpan.FromSeconds(Login.get.Bridge.TimeoutImendes);
                client.DefaultRequestHeaders.Add("login", cnpjFilial);
                if (Token.isNotEmpty())
                    client.DefaultRequestHeaders.Add("Authorization", "Bearer " + Token);

                var content = new StringContent(JsonConvert.SerializeObject(body, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }), Encoding.UTF8, "application/json");
                using (var response = client.PostAsync(url, content).Result)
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
