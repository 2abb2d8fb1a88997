/*
 * Checked-quantity report filter for an order. It uses the one-movement base constructor, so
 * MovimentoEntrada stays null.
 */
namespace Entity.Parameter.RelatorioParameter.EstoqueParameter.PedidoParameter
{
    public class RelConferenciaPedidoQtdeConferidoParameter : RelConferenciaPedidoParameter
    {
        public RelConferenciaPedidoQtdeConferidoParameter(Movimento selMovimento) : base(selMovimento)
        {

        }
    }
}
