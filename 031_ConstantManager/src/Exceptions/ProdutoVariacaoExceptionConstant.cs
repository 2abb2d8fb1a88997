/*
 * Holds product variation messages. They cover the variant type, empty or repeated variations, an
 * unsaved product, and products that cannot be added to the list.
 */
namespace ConstantManager.Exceptions
{
    public class ProdutoVariacaoExceptionConstant
    {
        public const string NaoTipoVariante = "Produto não é do tipo variante.";

        public const string ItensDevemConterVariacao = "Todos os itens devem ser preenchidos.";

        public const string VariacoesRepetidas = "As variações não podem ser semelhantes ao salvar.";

        public const string PrecisaSalvarProduto = "O produto não foi salvo.";

        /// <summary>
        /// This text and the next reject variant and grid products when they are added.
        /// NaoTipoVariante is for the opposite case, a product that is not a variant.
        /// </summary>
        public const string TipoVariante = "Produto variante não pode ser adicionado.";

        public const string TipoGrade = "Produto grade não pode ser adicionado.";

        public const string ProdutoJaExisteNaLista = "O produto já existe na lista.";
    }
}
