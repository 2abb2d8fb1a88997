/*
 * Holds Portuguese messages for installment validation: a missing payment method, an invalid
 * installment number, and a missing discount or interest type.
 */
namespace ConstantManager.Exceptions
{
    public class FormaPagamentoParcelaExceptionConstant
    {
        public const string FORMA_PAGAMENTO_OBRIGATORIO = "Parcela sem forma de pagamento relacionada.";
        public const string PARCELA_OBRIGATORIO = "Número de parcela inválido.";
        public const string TIPO_JUROS_OBRIGATORIO = "Tipo de desc/juros obrigatório na parcela.";
    }
}
