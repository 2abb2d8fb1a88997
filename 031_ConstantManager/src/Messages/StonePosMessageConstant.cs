/*
 * Texts shown while a payment sent to the POS terminal is followed: sent and waiting, still
 * pending, cancelled or changed on the terminal, and the refusal to cancel once paid.
 */
namespace ConstantManager.Messages
{
    /// <summary>
    /// Messages of the payment sent to the POS terminal.
    /// </summary>
    public class StonePosMessageConstant
    {
        public const string PedidoCriado = "Pedido enviado ao POS. Aguardando o pagamento...";
        public const string PagamentoPendente = "Pagamento pendente. Tentativa";
        public const string PedidoCanceladoNoPos = "O pedido foi cancelado no POS.";
        public const string PedidoCanceladoOrAlteradoPos = "O pedido foi cancelado ou alterado no POS.";
        public const string CancelamentoIndisponivelAposPagamento = "Não é possível cancelar o pedido após o pagamento.";
    }
}
