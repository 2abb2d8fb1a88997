/*
 * Fills an order's quantity and value divergence lists for a report by comparing the order
 * movement with its entry movement. Both filters take the entry's conference settings, with the
 * quantity check using the quantity margin and the value check using the value margin, and store
 * their results back on the order movement.
 */
using Entity;
using Entity.Parameter.RelatorioParameter.EstoqueParameter.PedidoParameter;
using Util;

namespace BLL.Reports.EstoqueRelatorioBLL.PedidoRelatorioBLL
{
    public class ConferenciaPedidoRelatorioBLL
    {
        /// <summary>
        /// The parameter's MovimentoEntrada and its MovimentoConferenciaPedido must be set, or
        /// reading the margins throws; each call replaces any list already on MovimentoPedido.
        /// </summary>
        public static void carregarListConferenciaQtdeEValor(Entity.Parameter.RelatorioParameter.EstoqueParameter.PedidoParameter.RelConferenciaPedidoDivergenciasParameter parameter)
        {
            //Divergencias de Quantidade
            parameter.MovimentoPedido.listProdutosRelatorioQtdeConferenciaPedido = MovimentoBLL.filtrarProdutosQtdeConferenciaPedido(parameter.MovimentoPedido, parameter.MovimentoEntrada, parameter.MovimentoEntrada.MovimentoConferenciaPedido.TipoCalculoImposto, parameter.MovimentoEntrada.MovimentoConferenciaPedido.MargemQtde, parameter.MovimentoEntrada.MovimentoConferenciaPedido.MargemFracionado, true, false, true, true);
            //Divergencias de Valor
            parameter.MovimentoPedido.listProdutosRelatorioValorConferenciaPedido = MovimentoBLL.filtrarProdutosValorConferenciaPedido(parameter.MovimentoPedido, parameter.MovimentoEntrada, parameter.MovimentoEntrada.MovimentoConferenciaPedido.TipoCalculoImposto, parameter.MovimentoEntrada.MovimentoConferenciaPedido.MargemValor, parameter.MovimentoEntrada.MovimentoConferenciaPedido.MargemFracionado, false, true, true);
        }
    }
}
