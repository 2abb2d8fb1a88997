using Entity.Parameter.RelatorioParameter.EstoqueParameter.EntradaParameter;

namespace MibeVio.Estoque.Relatorios.ConferenciaEntradaUIs
{
    /// <summary>
    /// The divergences of an entry's conference: the items whose counted quantity differs from
    /// the invoice, the largest divergence first.
    /// </summary>
    public class RelConferenciaEntradaDivergenciasSource : EstoqueListaRelatorioSource
    {
        public RelConferenciaEntradaDivergenciasSource(RelConferenciaEntradaDivergenciasParameter parameter)
            : base("Divergências da conferência da entrada " + parameter.SelMov.Sequencia, parameter.ListProdutos(),
                  ("Produto__Codigo", "Código"), ("Produto.Nome", "Produto"), ("Qtde", "Qtde"), ("Valor_Unit", "Valor unitário"), ("Valor_Total", "Valor total"))
        {
        }
    }

    /// <summary>
    /// The items of an entry whose conference diverged, without values.
    /// </summary>
    public class RelConferenciaEntradaItensDivergentesSource : EstoqueListaRelatorioSource
    {
        public RelConferenciaEntradaItensDivergentesSource(RelConferenciaEntradaItensDivergentesParameter parameter)
            : base("Itens divergentes da entrada " + parameter.SelMov.Sequencia, parameter.ListProdutos(),
                  ("Produto__Codigo", "Código"), ("Produto.Nome", "Produto"))
        {
        }
    }
}
