/*
 * Builds an access request that pairs a branch's CNPJ, as client, with the accounting office's
 * CNPJ and a layout group number; the constructor reads configFilial.Filial, so both must be set.
 */
using Entity.Configs;

namespace Entity.Models.Input.BotXmlInputModels
{
    public class QuestorSolicitarAcessoInputModel
    {
        public string cnpjCliente { get; set; }
        public string cnpjEscritorio { get; set; }
        public int grupoLayout { get; set; }

        public QuestorSolicitarAcessoInputModel(BridgeConfigBotXmlFilial configFilial, string cnpjContabilidade, int grupoLayout)
        {
            cnpjCliente = configFilial.Filial.CNPJ;
            cnpjEscritorio = cnpjContabilidade;
            this.grupoLayout = grupoLayout;
        }
    }
}
