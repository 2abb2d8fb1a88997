using Entity;
using Entity.Configs;
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.BotXml
{
    /// <summary>
    /// SIEG login of a branch: instead of typing the api key, the user signs in on SIEG's page
    /// and the key comes back to this machine; logging out revokes it there. The address is the
    /// Bridge's SIEG setting.
    /// </summary>
    public class BotXmlSiegBLL
    {
        /// <summary>
        /// Opens SIEG's authorization page in the browser and waits on a local address for its
        /// answer with the key and the account's e-mail, which the branch keeps.
        /// </summary>
        public static async Task oAuth(BridgeConfigBotXmlFilial configFilial)
        {
            var livre = new TcpListener(IPAddress.Loopback, 0);
            livre.Start();
            var porta = ((IPEndPoint)livre.LocalEndpoint).Port;
            livre.Stop();
            var retorno = $"http://localhost:{porta}/sieg/";

            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(retorno);
                listener.Start();
                Process.Start($"{Login.get.Bridge.getUrlBaseIntegracaoSieg()}oauth/authorize?redirect_uri={Uri.EscapeDataString(retorno)}");

                var context = await listener.GetContextAsync();
                var apiKey = context.Request.QueryString["apikey"];
                var email = context.Request.QueryString["email"];

                var pagina = Encoding.UTF8.GetBytes(apiKey.isNotEmpty() ? "Autenticação concluída, pode fechar esta janela." : "Autenticação não concluída.");
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.OutputStream.Write(pagina, 0, pagina.Length);
                context.Response.Close();

                if (apiKey.isEmpty())
                    throw new ExceptionFP("A SIEG não retornou a chave de acesso.");

                configFilial.ConfigIntegracaoSieg.ApiKey = apiKey;
                configFilial.ConfigIntegracaoSieg.Email = email ?? configFilial.ConfigIntegracaoSieg.Email;
                configFilial.ConfigIntegracaoSieg.IsOauth = true;
            }
        }

        /// <summary>
        /// Revokes the branch's key at SIEG and clears it here.
        /// </summary>
        public static async Task revokeAccess(BridgeConfigBotXmlFilial configFilial)
        {
            using (var client = new HttpClient())
            {
                var response = await client.PostAsync($"{Login.get.Bridge.getUrlBaseIntegracaoSieg()}oauth/revoke?apikey={Uri.EscapeDataString(configFilial.ConfigIntegracaoSieg.ApiKey)}", new StringContent(string.Empty));
                if (!response.IsSuccessStatusCode)
                    throw new ExceptionFP($"Não foi possível encerrar o acesso na SIEG: {response.ReasonPhrase}");
            }

            configFilial.ConfigIntegracaoSieg.ApiKey = string.Empty;
            configFilial.ConfigIntegracaoSieg.IsOauth = false;
        }
    }
}
