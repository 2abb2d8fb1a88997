/*
 * Lists the Portuguese messages for merchandise classification. They cover a classification that
 * is not found, deletes blocked by linked products or by kits and add-ons, selection of a kit
 * product or a valid classification, and the minimum and maximum quantity rules.
 */
namespace ConstantManager.Exceptions
{
    public class ClassificacaoMercadologicaExceptionConstant
    {
        public const string CLASS_MERCAD_NAO_ENCONTRADA = "Não foi possível identificar a classificação mercadológica selecionada";
        /// <summary>
        /// Ends with a colon and a space, so a product concatenated after it reads as the reason
        /// the delete was refused.
        /// </summary>
        public const string ClassificacaoUtilizadaEmProduto = "Não é possível apagar a Classificação Mercadológica, pois existe produto relacionado: ";
        public const string ClassificacaoUtilizadaComoAdicional = "Não é possível apagar a Classificação Mercadológica, pois existem kits e/ou adicionais relacionados";
        public const string SelecioneProdutoDoTipoKit = "Selecione um produto do tipo kit antes de inserir a classificação";
        public const string SelecioneClassificacaoValida = "Selecione uma classificação válida";
        public const string QtdeMaximaInvalida = "Quantidade máxima para a classificação deve ser maior que zero";
        public const string ValorInvalidoParaClassificacao = "Insira um valor válido pra classificação";
        /// <summary>
        /// Read together, the quantity texts state three rules: the minimum is at least 0, the
        /// maximum is above 0, and the minimum is below the maximum. For example, a minimum of 2
        /// with a maximum of 2 falls under this member by its 'menor que' wording.
        /// </summary>
        public const string QtdeMinimaMaiorQueQtdeMaxima = "Quantidade mínima deve ser menor que a quantidade máxima";
        public const string QtdeMinimaInvalida = "Quantidade mínima não pode ser menor que zero";
    }
}
