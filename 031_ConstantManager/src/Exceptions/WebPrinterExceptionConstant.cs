/*
 * Holds Portuguese messages for the web printer: an unrecognized payment method, a required cash
 * register, and a missing WebPrinter.txt configuration file.
 */
namespace ConstantManager.Exceptions
{
    public class WebPrinterExceptionConstant
    {
        /// <summary>
        /// The {0} placeholder must be filled through string.Format or a similar call with the
        /// payment method that was not recognized.
        /// </summary>
        public const string FormaPagamentoNaoReconhecida = "Forma de pagamento não reconhecida ({0})";
        public const string CaixaObrigatorio = "Caixa é obrigatório, chame o atendente";
        public const string SemArquivoConfiguracao = "Arquivo de configuração WebPrinter.txt não encontrado";
    }
}
