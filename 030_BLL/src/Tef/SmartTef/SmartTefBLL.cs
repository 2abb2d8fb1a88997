/*
 * Holds the shared login for the card service. auth checks that the branch has a TEF password and
 * reuses the cached token while valid_until is in the future; otherwise it posts the credentials
 * as a form and caches the new token. The other classes call auth before each request, read the
 * token from authViewModel and build every address with getUrlComplete.
 */
using Entity;
using Entity.Models.View.SmartTefViewModels;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using Util.Exceptions;
using Util.Extensions;
using Entity.Models.Input.SmartTefInputModels;

namespace BLL.Tef.SmartTef
{
    internal class SmartTefBLL
    {
        /// <summary>
        /// This field is shared by all callers and is replaced as a whole on each new login.
        /// </summary>
        internal static SmartTefAuthViewModel authViewModel;

        public static void auth()
        {
            isValid();
            if (authViewModel != null && authViewModel.valid_until > DateTime.Now) return;

            using (var client = new HttpClient())
            try
            {
                string url = getUrlComplete("Auth/token");
                client.BaseAddress = new Uri(url);
                using (var content = new MultipartFormDataContent())
                {
                    var inputModel = new SmartTefAuthInputModel(Login.get.Filial);

                    // The credentials go as multipart form fields named username and password,
                    // taken from the logged-in branch.
                    content.Add(new StringContent(inputModel.username), "username");
                    content.Add(new StringContent(inputModel.password), "password");

                    using (var response = client.PostAsync(url, content).Result)
                    {
                        var result = response.Content.ReadAsStringAsync().Result;
                        if (!response.IsSuccessStatusCode)
                            throw new ExceptionFP(result);

                        authViewModel = JsonConvert.DeserializeObject<SmartTefAuthViewModel>(result);
                        // The expiry is set right after parsing, and auth compares it with the
                        // current time to decide whether to reuse the token.
                        authViewModel.updateValidUntil();
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        private static void isValid()
        {
            if (Login.get.Filial.SenhaTef.isEmpty())
                throw new ExceptionFP("Preencha a senha do TEF");
        }

        /// <summary>
        /// DebugMode picks the API host, and routes are appended to it.
        /// </summary>
        private static string getUrlBase() => Login.get.DebugMode ? "https://api.mpi.app.br/api/" : "https://api.emissormpi.com.br/api/";
        internal static string getUrlComplete(string urlRota) => getUrlBase() + urlRota;
    }
}
