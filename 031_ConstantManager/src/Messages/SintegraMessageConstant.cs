/*
 * Progress log lines for generating the Sintegra file, plus two literal field values.
 */
namespace ConstantManager.Messages
{
    public class SintegraMessageConstant
    {
        public const string CARREGANDO_DADOS_LOG = "Carregando dados para a geração do Sintegra";
        public const string GERANDO_SINTEGRA_LOG = "Gerando Sintegra";
        /// <summary>
        /// Ends with "Tempo: " and a trailing space so an elapsed time can be appended directly.
        /// </summary>
        public const string GERADO_COM_SUCESSO_LOG = "Sintegra gerado com sucesso. Tempo: ";
        public const string INICIALIZANDO_COMPONENTES_LOG = "Inicializando componentes...";
        public const string CARREGANDO_CONFIGS_LOG = "Carregando configurações...";
        public const string INICIALIZANDO_SINTEGRA_LOG = "Iniciando módulo Sintegra...";

        /// <summary>
        /// These are strings, not numbers, so they go into the output text exactly as written.
        /// </summary>
        public const string TipoRegistro55 = "55";
        public const string InscricaoEstadualInexistente = "INEXISTENTE";

    }
}
