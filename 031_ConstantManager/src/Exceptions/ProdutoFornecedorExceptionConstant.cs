/*
 * Holds product-supplier association messages. One is a format string whose single slot follows a
 * line break.
 */
namespace ConstantManager.Exceptions
{
    public class ProdutoFornecedorExceptionConstant
    {
        public const string ProdutoNaoRelacionadoAssociacao = "Produto não foi relacionado à associação.";

        /// <summary>
        /// The {0} slot after "\nProduto:" takes the product, which appears on a second line. It
        /// needs one argument for string.Format.
        /// </summary>
        public const string NaoPermiteAssociacaoProdutoFabricado = "Não permite associação de produto fabricado que não esteja marcado para baixar estoque via ordem de produção.\nProduto:{0}";
    }
}
