/*
 * Messages for a composition's input lines: the required composition id, a positive quantity and
 * percentage, and no grade items.
 */
namespace ConstantManager.Exceptions
{
    public class ProdutoInsumoExceptionConstant
    {
        public const string IDE_COMPOSICAO_OBRIGATORIO = "O identificador da composição é obrigatório";
        /// <summary>
        /// The text asks for a quantity above zero, so 0 gets it as well as a negative.
        /// </summary>
        public const string QTDE_OBRIGATORIA = "Qtde deve ser maior que zero.";
        public const string NaoPermiteItemGrade = "Não é possível adicionar item de grade no cadastro de composição.";
        public const string PercentualObrigatorio = "Percentual do insumo deve ser maior que zero";

    }
}
