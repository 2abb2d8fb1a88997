using System.Linq;
using BLL.Reports.EstoqueRelatorioBLL.PedidoRelatorioBLL;
using Entity.Parameter.RelatorioParameter.EstoqueParameter.PedidoParameter;

namespace MibeVio.Estoque.Relatorios.PedidosUIs
{
    /// <summary>
    /// The quantity and value divergences between a purchase order and its entry, as
    /// ConferenciaPedidoRelatorioBLL works them out.
    /// </summary>
    public class RelConferenciaPedidoDivergenteSource : EstoqueListaRelatorioSource
    {
        public RelConferenciaPedidoDivergenteSource(RelConferenciaPedidoDivergenciasParameter parameter)
            : base("Divergências do pedido " + parameter.MovimentoPedido.Sequencia, divergencias(parameter),
                  ("Produto__Codigo", "Código"), ("Produto.Nome", "Produto"), ("Qtde", "Qtde"), ("Valor_Unit", "Valor unitário"), ("Valor_Total", "Valor total"))
        {
        }

        private static System.Collections.IEnumerable divergencias(RelConferenciaPedidoDivergenciasParameter parameter)
        {
            ConferenciaPedidoRelatorioBLL.carregarListConferenciaQtdeEValor(parameter);
            return parameter.MovimentoPedido.listProdutosRelatorioQtdeConferenciaPedido
                .Concat(parameter.MovimentoPedido.listProdutosRelatorioValorConferenciaPedido).ToList();
        }
    }

    /// <summary>
    /// The items of a purchase order whose conferred quantity differs from the ordered one.
    /// </summary>
    public class RelConferenciaPedidoQtdeConferidoSource : EstoqueListaRelatorioSource
    {
        public RelConferenciaPedidoQtdeConferidoSource(RelConferenciaPedidoQtdeConferidoParameter parameter)
            : base("Quantidades conferidas do pedido " + parameter.MovimentoPedido.Sequencia, parameter.ListProdutos(),
                  ("Produto__Codigo", "Código"), ("Produto.Nome", "Produto"), ("Qtde", "Qtde"))
        {
        }
    }
}
