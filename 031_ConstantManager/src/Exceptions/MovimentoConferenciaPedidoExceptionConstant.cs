/*
 * Holds one message for a movement that has no associated order.
 */
namespace ConstantManager.Exceptions
{
    public class MovimentoConferenciaPedidoExceptionConstant
    {
        public const string IdeMovimentoIdePedidoVazio = "O movimento não está associado a nenhum pedido.";
    }
}
