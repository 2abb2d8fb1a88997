/*
 * Holds payment-method texts and keys: screen captions, receipt-type labels, wallet names for pix
 * withdrawal and change, and a log line that takes the payment method as {0} and the client as
 * {1}.
 */
namespace ConstantManager.Messages
{
    public class FormaPagamentoMessageConstant
    {
        public const string SELECIONE_UMA_FORMA_PAGAMENTO_DEFAULT_TITLE = "Selecione uma forma de pagamento ao lado";
        public const string RESUMO_PAGAMENTO = "Resumo pagamento";
        public const string CodigoFormaPagamentoDinheiroCcm = "0";
        public const string TipoRecebimentoCreditoEntrada = "Crédito entrada";
        public const string TipoRecebimentoDevolucaoProduto = "Devolução produtos";
        public const string LogLiberacaoFormaPagamento = "Liberou recebimento da forma de pagamento {0} para o cliente {1}";
        public const string CarteiraDigitalPixSaque = "Pix Saque";
        public const string CarteiraDigitalPixTroco = "Pix Troco";
    }
}
