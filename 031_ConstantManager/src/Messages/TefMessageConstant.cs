/*
 * Texts and fixed values for card terminal (TEF) flows: operator prompts, the client config file
 * name, three-letter command codes and the last-document file name.
 */
namespace ConstantManager.Messages
{
    public class TefMessageConstant
    {
        public const string TransacaoAnteriorPendente = "TRANSAÇÃO ANTERIOR PENDENTE";
        public const string SelecioneTipoCartao = "Selecione o tipo do Cartao";
        public const string SelecioneFormaPagamento = "Selecione a forma de pagamento";
        public const string SelecioneTipoCancelamento = "Selecione o tipo de cancelamento";
        public const string InformeValorTransacao = "Forneca o valor da transacao original";
        public const string SelecioneCartao = "Selecione Cartao";
        public const string DadosInvalidosTenteNovamente = "Dados inválidos. Tente novamente.";

        /// <summary>
        /// A bare file name; if passed to file APIs as it is, it resolves against the process's
        /// current directory.
        /// </summary>
        public const string ArquivoConfiguracaoSkyTef = "CliSiTef.ini";

        /// <summary>
        /// The command codes are exact upper-case strings. C# == on strings is ordinal and
        /// case-sensitive, so "crt" would not match.
        /// </summary>
        public const string ComandoTransacao = "CRT";
        public const string ComandoLeituraCampoAberto = "LCA";
        public const string ComandoConfirmarTransacao = "CNF";
        public const string ComandoCancelarTransacao = "CNC";
        public const string ComandoMenuAdministrativo = "ADM";

        public const string LastDocFile = "DocumentoTef.txt";
    }
}
