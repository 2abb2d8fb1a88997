/*
 * Sends an NFS-e cancellation event to a REST web service. The XML is trimmed and wrapped in a
 * JSON event model, then posted to "nfse/{access key}/eventos" over TLS 1.2 with the movement's
 * Filial certificate. Success returns the deserialized event response. Failure is always logged
 * and then thrown as ExceptionFP, using the message that trataErro extracts.
 */
using Entity;
using Entity.Models.Input.DfeInputModels;
using Entity.Models.View.DfeViewModels;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net.Http;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using Util;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.NFe.REST.NFSe
{
    public class RestCancelamentoNfseBLL
    {
        public string WebService { get; set; }
        public X509Certificate Certificado { get; set; }
        public int TimeoutEnvioNota { get; set; }

        public RestCancelamentoNfseBLL(string webService, X509Certificate certificado, int timeoutEnvioNota)
        {
            this.WebService = webService;
            this.Certificado = certificado;
            this.TimeoutEnvioNota = timeoutEnvioNota;
        }

        public EnvioEventoNfseResponseViewModel Enviar(string xml, Movimento movimento)
        {
            using (var clientHandler = new HttpClientHandler())
            {
                clientHandler.ClientCertificateOptions = ClientCertificateOption.Manual;
                clientHandler.SslProtocols = SslProtocols.Tls12;
                clientHandler.ClientCertificates.Add(movimento.Filial.getCertificado());

                using (var client = new HttpClient(clientHandler))
                {
                    client.BaseAddress = new Uri(this.WebService);

                    xml = xml.Trim('\uFEFF', '\u200B');

                    var input = new EnvioEventoNfseInputModel(xml).toJson();
                    var content = new StringContent(input, System.Text.Encoding.UTF8, ContentType.json.toStringDescription());

                    // The access key in Dados_NFe identifies which NFS-e the event applies to. A
                    // missing key produces the path "nfse//eventos".
                    var response = client.PostAsync($"nfse/{movimento.Dados_NFe.Chave_Acesso}/eventos", content).Result;
                    var responseContent = response.Content.ReadAsStringAsync().Result;
                    log(input, responseContent);

                    if (response.IsSuccessStatusCode)
                        return JsonConvert.DeserializeObject<EnvioEventoNfseResponseViewModel>(responseContent);

                    // The first log call writes only in verbose mode; this one forces a write. In
                    // verbose mode a failure therefore appears twice in the day's file.
                    log(input, responseContent, true);
                    throw new ExceptionFP(trataErro(responseContent));
                }
            }
        }

        /// <summary>
        /// Writes when verbose mode is on or isError is true, appending to
        /// log/nfse/cancelamento-&lt;yyyyMMdd&gt;.txt under the application base directory.
        /// </summary>
        private void log(string request, string response, bool isError = false)
        {
            if (!Login.get.VerboseMode && !isError)
                return;

            var directory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log", "nfse");

            Tool.createDirectory(directory);

            var path = Path.Combine(directory, $"cancelamento-{DateTime.Now:yyyyMMdd}.txt");

            File.AppendAllText(path, $"{DateTime.Now} - url: {this.WebService} - request: {request} - response: {response} {Environment.NewLine}");
        }
        /// <summary>
        /// Returns the message from the error model. If the body is not that JSON, or deserializes
        /// to null, or has no Erro, the exception is caught and the raw body is returned instead.
        /// </summary>
        private string trataErro(string responseContent)
        {
            try
            {
                return JsonConvert.DeserializeObject<ErroEnvioNfseEventoResponseViewModel>(responseContent).Erro.getMensagem();
            }
            catch (Exception) { return responseContent; }
        }
    }
}
