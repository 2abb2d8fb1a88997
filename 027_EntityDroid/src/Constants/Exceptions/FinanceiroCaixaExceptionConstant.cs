/*
 * Error texts for refusing to close the cash register while tables, orders or deliveries are still
 * open.
 */
namespace EntityDroid.Constants.Exceptions
{
    public class FinanceiroCaixaExceptionConstant
    {
        public const string BloqueioMesaAberto = "Não é possível fechar o caixa. Existem mesas/comandas em aberto.";
        public const string BloqueioPedidoAberto = "Não é possível fechar o caixa. Existem pedidos em aberto.";
        public const string BloqueioDeliveryAberto = "Não é possível fechar o caixa. Existe delivery em aberto.";
    }
}
