/*
 * Divergences report filter for an order check, forwarding both the order movement and the entry
 * movement to RelConferenciaPedidoParameter.
 */
namespace Entity.Parameter.RelatorioParameter.EstoqueParameter.PedidoParameter
{
    public class RelConferenciaPedidoDivergenciasParameter : RelConferenciaPedidoParameter
    {
        public RelConferenciaPedidoDivergenciasParameter(Movimento selMovimentoPedido, Movimento selMovimentoEntrada)
            : base(selMovimentoPedido, selMovimentoEntrada)
        {

        }
    }
}
