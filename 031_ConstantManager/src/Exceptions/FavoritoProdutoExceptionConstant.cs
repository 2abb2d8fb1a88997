/*
 * A favourite product belongs to one sector. While it is in the general sector, it must be removed
 * there before it can be added elsewhere.
 */
namespace ConstantManager.Exceptions
{
    public class FavoritoProdutoExceptionConstant
    {
        public const string ProdutoNoSetorGeral = "Este produto está no setor geral. Caso queira adicioná-lo neste setor, deve excluir o produto do setor geral.";
        public const string ProdutoEmOutroSetor = "Este produto está em outro setor.";
    }
}
