/*
 * Holds the messages for production orders. They cover importing and printing, choosing products
 * and inputs, missing or mismatched compositions, and which manufactured products are allowed.
 */
namespace ConstantManager.Exceptions
{
    public class OrdemProducaoExceptionConstant
    {
        public const string ProdutosNaoEncontradosImportacao = "Produto não existe na lista de produção ou não cadastrado no sistema";
        public const string SelecioneParaImpressao = "Selecione uma fabricação para impressão";
        public const string SelecioneProdutoFabricacao = "Selecione um produto para fabricação";
        public const string ProdutoNaoMarcadoFabricacao = "O produto selecionado não está marcado para fabricação";
        public const string SelecioneProdutoInsumo = "Selecione um produto para insumo";
        /// <summary>
        /// This and the next text both send the user to the compositions screen. This one is for a
        /// product with no composition, the next for a composition that does not deduct stock
        /// through production orders.
        /// </summary>
        public const string ComposicaoNaoExiste = "Não há composição para o produto selecionado. Vá até a tela de composições e efetue o cadastro.";
        public const string ComposicaoNaoPreveBaixa = "A composição deste produto não prevê baixa de estoque via ordem de produção. Vá até a tela de composições e altere o cadastro.";
        public const string InsumoObrigatorio = "O insumo é obrigatório";
        /// <summary>
        /// This rejects entering the product being manufactured as its own input or loss.
        /// </summary>
        public const string NaoPermiteProdutoFabricadoSerInsumoPerda = "Não é possível lançar o produto a fabricar como insumo/perda dele mesmo";
        /// <summary>
        /// This allows only manufactured products whose stock is deducted through a production
        /// order, the same condition that ComposicaoNaoPreveBaixa reports.
        /// </summary>
        public const string SomenteIncluiFabricadosBaixados = "Só é possível incluir produtos fabricados que possuem baixa por ordem de produção";
        public const string InsumoNaoFazParteFabricacao = "O insumo informado não faz parte da fabricação";
    }
}
