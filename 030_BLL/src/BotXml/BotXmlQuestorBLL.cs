using Entity;
using Entity.Configs;
using Newtonsoft.Json;
using System.Net.Http;
using System.Text;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.BotXml
{
    /// <summary>
    /// Questor: the branch asks its accountant's Questor (found by the accountant's CNPJ) for
    /// access to send it documents. The address is the Bridge's Questor setting.
    /// </summary>
    public class BotXmlQuestorBLL
    {
        /// <summary>
        /// Keeps the accountant's CNPJ on the branch's settings and sends the request; returns
        /// empty when it was taken, otherwise the service's answer.
        /// </summary>
        public static string solicitaAcessoFilial(BridgeConfigBotXmlFilial configFilial, string cnpjContador)
        {
            if (configFilial == null) throw new ExceptionFP("Selecione uma filial.");
            if (cnpjContador.removeCaracteresEspeciais().isEmpty()) throw new ExceptionFP("Preencha o CNPJ do contador do Questor");

            configFilial.ConfigIntegracaoQuestor.Cnpj = cnpjContador.removeCaracteresEspeciais();
            var filial = FilialBLL.get(configFilial.Filial__Codigo);

            using (var client = new HttpClient())
            {
                var request = new
                {
                    cnpjContador = configFilial.ConfigIntegracaoQuestor.Cnpj,
                    cnpjCliente = filial.CNPJ.removeCaracteresEspeciais(),
                    razaoSocial = filial.Razao
                };
                var response = client.PostAsync($"{Login.get.Bridge.getUrlBaseIntegracaoQuestor().TrimEnd('/')}/solicitacoes-acesso",
                    new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, ContentType.JSON.toStringDescription())).Result;
                return response.IsSuccessStatusCode ? string.Empty : response.Content.ReadAsStringAsync().Result;
            }
        }
    }
}
