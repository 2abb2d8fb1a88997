/*
 * Holds variation messages. A type is required, a variation in use cannot be deleted, variable or
 * already linked products are rejected, and names and codes must be unique within a type.
 */
namespace ConstantManager.Exceptions
{
    public class VariacaoExceptionConstant
    {
        public const string TipoObrigatorio = "Selecione um tipo de variação.";

        public const string RelacionadaNoProdutoVariacao = "Não foi possível excluir, essa variação está sendo utilizada.";

        public const string ProdutoTipoVariavel = "O produto selecionado é um produto variável.";

        public const string ProdutoVariavelJaRelacionado = "O produto selecionado já foi relacionado.";

        /// <summary>
        /// This and the next text limit uniqueness to variations of the same type, one by name and
        /// one by code.
        /// </summary>
        public const string VariacaoJaExisteNome = "Já existe uma variação com o mesmo nome relacionada à esse tipo.";

        public const string VariacaoJaExisteCodigo = "Já existe uma variação com o mesmo código relacionada à esse tipo.";
    }
}
