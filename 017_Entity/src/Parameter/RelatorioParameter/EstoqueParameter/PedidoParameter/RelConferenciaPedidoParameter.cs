/*
 * Order-check report filter holding the order movement and, when given, the entry movement; the
 * one-argument constructor leaves MovimentoEntrada null.
 */
using Entity.Parameters.Reports;
using System.Collections.Generic;
using System.Linq;

namespace Entity.Parameter.RelatorioParameter.EstoqueParameter.PedidoParameter
{
    public class RelConferenciaPedidoParameter : ParameterReportBase
    {
        public Movimento MovimentoPedido { get; set; }

        public Movimento MovimentoEntrada { get; set; }

        public RelConferenciaPedidoParameter(Movimento selMovPedido)
        {
            MovimentoPedido = selMovPedido;
        }

        public RelConferenciaPedidoParameter(Movimento selMovPedido, Movimento selMovEntrada)
        {
            this.MovimentoPedido = selMovPedido;
            this.MovimentoEntrada = selMovEntrada;
        }

        /// <summary>
        /// Reads only MovimentoPedido: from its non-cancelled check items, it keeps those whose
        /// quantity does not match, and MovimentoEntrada plays no part.
        /// </summary>
        public List<Movimento_Produto> ListProdutos()
        {
            return this.MovimentoPedido.ConferenciaProdutoOnlyNaoCancelado
                .Where(produto => !produto.isQtdeConfere()).ToList();
        }
    }
}
