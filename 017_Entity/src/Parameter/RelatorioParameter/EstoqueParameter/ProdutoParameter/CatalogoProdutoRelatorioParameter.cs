/*
 * Product catalogue filter. The product, classification and tax-class arguments go to
 * ProdutoRelatorioBaseParameter, while the price table and four layout and exclusion flags are
 * kept here as given.
 */
namespace Entity.Parameter.RelatorioParameter.EstoqueParameter.ProdutoParameter
{
    public class CatalogoProdutoRelatorioParameter : ProdutoRelatorioBaseParameter
    {
        public TabelaPreco TabelaPreco { get; set; }
        public bool UmProdutoPorPagina { get; set; }
        public bool NaoIncluirInativos { get; set; }
        public bool NaoIncluirEstoqueNegativo { get; set; }
        public bool NaoIncluirZerados { get; set; }

        /// <summary>
        /// Callers must pass all four flags explicitly, because none of them has a default in this
        /// constructor.
        /// </summary>
        public CatalogoProdutoRelatorioParameter(Filial filial, Produto produto, Collections.ClassificacaoCollection classificacaoCollection, Classificacao_Mercadologica classificacaoMercadologica, ClasseImposto classeImposto, TabelaPreco tabelaPreco, bool umProdutoPorPagina, bool naoIncluirInativos, bool naoIncluirEstoqueNegativo, bool naoIncluirZerados) : base(filial, produto, classificacaoCollection, classificacaoMercadologica, classeImposto)
        {
            // Stores the caller's TabelaPreco instance itself, so a null argument stays null.
            TabelaPreco = tabelaPreco;
            UmProdutoPorPagina = umProdutoPorPagina;
            NaoIncluirInativos = naoIncluirInativos;
            NaoIncluirEstoqueNegativo = naoIncluirEstoqueNegativo;
            NaoIncluirZerados = naoIncluirZerados;
        }
    }
}
