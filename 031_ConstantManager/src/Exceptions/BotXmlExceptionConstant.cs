/*
 * Validation and runtime messages for the XML bot. They cover at least one active branch, required
 * credentials per integration, missing module serials, and refusal under Bridge mode. They also
 * cover empty XML files, an invalid accountant CNPJ or key, and failed authentication or status
 * replies.
 */
namespace ConstantManager.Exceptions
{
    public class BotXmlExceptionConstant
    {
        public const string BotAtivoSemFiliais = "Ative pelo menos uma filial para a cydaro do bot";

        public const string PreenchaCnpjContador = "Preencha o CNPJ do contador do Questor";

        public const string PreenchaEmailChaveApiSieg = "Preencha o e-mail e a chave da api para o Sieg";

        public const string AtiveChaveClienteDominio = "Ative a chave de cliente da Domínio";

        /// <summary>
        /// Paired with ModuloDesativado: this one refuses to run while Bridge mode is on, and the
        /// other reports that the module is switched off in Bridge.
        /// </summary>
        public const string BotXmlModoBridge = "Bot XML não pode rodar com modo Bridge ativado.";

        public const string ModuloDesativado = "Módulo Bot XML encontra-se desativado no Bridge.";

        public const string FilialSemSerialBotXml = "Não foi encontrado serial para o módulo do Bot XML, verifique!";

        public const string CnpjContadorInvalido = "CNPJ do contador inválido";

        public const string FilialSemPortalContador = "Não foi encontrado serial para o módulo do Portal do contador, verifique!";

        public const string XmlVazio = "Arquivo XML vazio!";

        public const string ChaveContadorInvalida = "Chave api do contador inválida";

        public const string PreenchaChaveApiMellevia = "Preencha a chave api da mellevia";

        /// <summary>
        /// Reports that the wait for the user to confirm authentication has run out.
        /// </summary>
        public const string SiegOAuthTempoConfirmacaoEsgotado = "O tempo para confirmar a autenticação da SIEG foi esgotado.";

        public const string RetornoStatusDominioInvalido = "A Domínio retornou uma resposta inválida ao consultar o status do XML.";
    }
}
