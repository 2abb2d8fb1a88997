/*
 * Holds variation type messages. They cover a required description, deletion blocked by related
 * variations or products, duplicate types, names or codes, and selecting at least one type.
 */
namespace ConstantManager.Exceptions
{
    public class TipoVariacaoExceptionConstant
    {
        public const string DescricaoObrigatorio = "A descrição é obrigatória.";

        public const string TipoVariacaoRelacionada = "Não é possível apagar o tipo de variação, pois existe variação de produto relacionada.";

        public const string ProdutoRelacionado = "Não é possível apagar o tipo de variação, pois existe produto relacionado.";

        public const string TipoVariacaoRepetido = "O tipo de variação está duplicado. Selecione outro.";

        public const string TipoVariacaoNecessario = "Selecione pelo menos um tipo de variação.";

        /// <summary>
        /// This text and the next both report a duplicate variation type, one by name and one by
        /// code. TipoVariacaoRepetido is for a type chosen twice.
        /// </summary>
        public const string TipoVariacaoNomeRepetido = "Já existe um tipo de variação com esse nome.";

        public const string TipoVariacaoCodigoRepetido = "Já existe um tipo de variação com esse código";
    }
}
