using Entity.Enumerators.BridgeEnumerators.BotXmlEnumerators;

namespace Entity.Configs
{
    /// <summary>
    /// Configurações do módulo Bot xml para integrar e enviar os xmls.
    /// </summary>
    public class BridgeConfigBotXmlIntegracao
    {
        /// <summary>
        /// Url do serviço da integração feita por terceiros. 
        /// Ex.: Sieg, Questor etc.
        /// </summary>
		public string Url { get; set; }

        /// <summary>
        /// Chave de acesso para integração feita por terceiros. 
        /// Ex.: Sieg, Questor etc.
        /// </summary>
        public string ApiKey { get; set; }

        /// <summary>
        /// Email para acesso a integração feita por terceiros. 
        /// Ex.: Sieg, Questor etc.
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Cnpj para a integração. 
        /// Informe quando usado com a Aplicação:
        /// <p><see cref="TipoBotXmlEnumerator.Questor"/></p>
        /// </summary>
        public string Cnpj { get; set; }

        /// <summary>
        /// Chave do contado para a integração. 
        /// Informe quando usado com a Aplicação:
        /// <p><see cref="TipoBotXmlEnumerator.Questor"/></p>
        /// </summary>
        public string ContadorApiKey { get; set; }

        /// <summary>
        /// Se armazena arquivo na nuvem
        /// </summary>
        public bool ArmazenaArquivoNuvem { get; set; }

        /// <summary>
        /// Se envia somente o relatorio
        /// </summary>
        public bool EnviarSomenteRelatorio { get; set; }

        /// <summary>
        /// Utiliza autenticacao Oauth
        /// </summary>
        public bool IsOauth { get; set; }

        public BridgeConfigBotXmlIntegracao()
        {
            // Strings start empty rather than null, so the isNotEmpty checks on ApiKey and Cnpj in
            // BridgeConfigBotXmlFilial can run on a new instance.
            Cnpj = ContadorApiKey = Email = ApiKey = Url = string.Empty;

            EnviarSomenteRelatorio = IsOauth = ArmazenaArquivoNuvem = false;
        }
    }
}
