/*
 * Looks up an address by postal code over HTTP. The input is reduced to digits, and only an
 * eight-digit code triggers a GET to the URL from Endereco.getUrl. The JSON reply is deserialized
 * into an Endereco and checked by validResponse. Any other length, or a failed status other than
 * BadRequest, falls through to an empty Endereco.
 */
using Entity;
using Entity.BuscaCep;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using Util.Extensions;
using Util.Exceptions;

namespace BLL.BuscaCep
{
    public class EnderecoBLL
    {
        public static Endereco getEnderecoByCep(string cep)
        {
            try
            {
                cep = cep.removeCaracteresExcetoOnlyNumero();

                // A code such as "01310-100" becomes "01310100" after stripping and passes this
                // check; "1310-100" leaves seven digits and skips the request.
                if (cep.Length.Equals(8))
                {
                    using (var httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                    {
                        // Blocking on .Result makes the call synchronous, and the 10-second
                        // timeout bounds how long the caller waits.
                        HttpResponseMessage responseMessage = httpClient.GetAsync(Endereco.getUrl(cep)).Result;

                        if (responseMessage.IsSuccessStatusCode)
                        {
                            Endereco endereco = JsonConvert.DeserializeObject<Endereco>(responseMessage.Content.ReadAsStringAsync().Result);
                            validResponse(endereco);
                            return endereco;
                        }
                        else if (responseMessage.StatusCode.Equals(HttpStatusCode.BadRequest))
                            throw new ExceptionFP("Formato de CEP incorreto");
                    }
                }

                // Reached for wrong-length input and for non-success statuses other than
                // BadRequest, so callers must cope with an unfilled Endereco.
                return new Endereco();
            }
            catch (Exception e) when (!(e is ExceptionFP))
            {
                // The BadRequest and "not found" messages thrown above reach the caller as they
                // are; every other failure is replaced by this single "service unavailable"
                // message.
                throw new Exception("Serviço de consulta de CEP não disponível no momento");
            }
        }

        /// <summary>
        /// Turns a successful reply whose erro flag is set into the "not found" ExceptionFP, which
        /// the outer filter lets through unchanged.
        /// </summary>
        static void validResponse(Endereco endereco)
        {
            if (endereco.erro)
                throw new ExceptionFP("CEP não encontrado");
        }
    }
}
