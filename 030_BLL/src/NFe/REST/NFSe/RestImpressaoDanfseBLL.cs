/*
 * Downloads the DANFSe for a movement's NFSe access key from the national ADN service,
 * authenticating with the branch's client certificate over TLS 1.2, and returns the body as a
 * stream. Failed responses become ExceptionFP, and the splash screen is hidden either way.
 */
using System.Net.Http;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using Entity;
using Util.Exceptions;

namespace BLL.NFe.REST.NFSe
{
    public class RestImpressaoDanfseBLL
    {
        public System.IO.Stream Enviar(Movimento movimento)
        {
            try
            {
                using (HttpClientHandler handler = new HttpClientHandler
                {
                    ClientCertificateOptions = ClientCertificateOption.Manual,
                    SslProtocols = SslProtocols.Tls12,
                })
                {
                    // Manual certificate mode is what lets this added certificate be sent with the
                    // request.
                    handler.ClientCertificates.Add(movimento.Filial.getCertificado());

                    using (HttpClient client = new HttpClient(handler))
                    {
                        // Homologation selects the restricted production host, otherwise
                        // production.
                        client.BaseAddress = new System.Uri(movimento.Dados_NFe.isHomologacao() ? "https://adn.producaorestrita.nfse.gov.br" : "https://adn.nfse.gov.br");
                        client.Timeout = System.TimeSpan.FromSeconds(15);

                        HttpResponseMessage response = client.GetAsync("danfse/" + movimento.Dados_NFe.Chave_Acesso).Result;
                        // Read as text before checking status so the server's message can go into
                        // the error.
                        string responseBody = response.Content.ReadAsStringAsync().Result;

                        if (response.IsSuccessStatusCode)
                            return response.Content.ReadAsStreamAsync().Result;
                        else if ((int)response.StatusCode >= 500 && (int)response.StatusCode < 599)
                            throw new ExceptionFP($"Erro ao gerar DANFSe: {"Erro interno do servidor da ADN"}");
                        else
                            throw new ExceptionFP($"Erro ao gerar DANFSe: {responseBody}");
                    }
                }
            }
            finally
            {
                Entity.CommonVr.hideSplashScreen();
            }
        }
    }
}
