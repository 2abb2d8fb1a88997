/*
 * Sends an NFS-e to a REST web service. Enviar trims the XML, wraps it in a JSON input model, and
 * posts it to the "nfse" path over TLS 1.2 with the movement's Filial certificate. On success it
 * returns the deserialized response; otherwise it throws ExceptionFP with the server's error text.
 * log records each exchange only in verbose mode.
 */
using Entity;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net.Http;
using System.Security.Authentication;
using Entity.Models.View.DfeViewModels;
using Entity.Models.Input.DfeInputModels;
using System.Security.Cryptography.X509Certificates;
using Util.Extensions;
using Util.Enumerators;
using Util;
using Util.Exceptions;

namespace BLL.NFe.REST.NFSe
{
    public class RestAutorizacaoNfseBLL
    {
        public string WebService { get; set; }
        public X509Certificate Certificado { get; set; }
        public int TimeoutEnvioNota { get; set; }

        public RestAutorizacaoNfseBLL(string webService, X509Certificate certificado, int timeoutEnvioNota)
        {
            this.WebService = webService;
            this.Certificado = certificado;
            this.TimeoutEnvioNota = timeoutEnvioNota;
        }

        public EnvioNfseResponseViewModel Enviar(string xml, Movimento movimento)
        {
            using (var clientHandler = new HttpClientHandler())
            {
                clientHandler.ClientCertificateOptions = ClientCertificateOption.Manual;
                clientHandler.SslProtocols = SslProtocols.Tls12;
                clientHandler.ClientCertificates.Add(movimento.Filial.getCertificado());
                using (var client = new HttpClient(clientHandler))
                {
                    client.BaseAddress = new Uri(this.WebService);

                    // Strips leading and trailing byte-order marks (U+FEFF) and zero-width spaces
                    // (U+200B), so they are not carried into the JSON payload.
                    xml = xml.Trim('\uFEFF', '\u200B') ;

                    var input = new EnvioNfseInputModel(xml).toJson();
                    var content = new StringContent(input, System.Text.Encoding.UTF8, ContentType.json.toStringDescription());

                    // .Result blocks the calling thread until the response arrives. A transport
                    // failure surfaces as an AggregateException rather than an ExceptionFP.
                    var response = client.PostAsync("nfse", content).Result;
                    var responseContent = response.Content.ReadAsStringAsync().Result;

                    // Logged before the status check, so failed exchanges are also recorded when
                    // verbose mode is on.
                    log(input, responseContent);

                    // The body is read again here; the error branch throws whatever messages the
                    // error model returns, and a body that is not that JSON is reported with the
                    // status and raw body instead.
                    if (response.IsSuccessStatusCode)
                        return JsonConvert.DeserializeObject<EnvioNfseResponseViewModel>(response.Content.ReadAsStringAsync().Result);
                    else
                    {
                        string erros;
                        try { erros = JsonConvert.DeserializeObject<ErroNfseResponseViewModel>(responseContent).getErros(); }
                        catch (Exception) { erros = $"{(int)response.StatusCode} {response.ReasonPhrase}: {responseContent}"; }
                        throw new ExceptionFP(erros);
                    }
                }
            }
        }

        /// <summary>
        /// Appends one line per exchange to log/nfse/envio-&lt;yyyyMMdd&gt;.txt under the
        /// application base directory, so each calendar day gets its own file. Nothing is written
        /// unless Login.get.VerboseMode is set.
        /// </summary>
        private void log(string request, string response)
        {
            if (!Login.get.VerboseMode)
                return;

            var directory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log", "nfse");

            Tool.createDirectory(directory);

            var path = Path.Combine(directory, $"envio-{DateTime.Now:yyyyMMdd}.txt");

            File.AppendAllText(path, $"{DateTime.Now} - url: {this.WebService} - request: {request} - response: {response} {Environment.NewLine}");
        }
    }
}
