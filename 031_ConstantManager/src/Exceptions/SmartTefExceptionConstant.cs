/*
 * Of its two messages, only the payment-type text has a {0} slot to fill.
 */
namespace ConstantManager.Exceptions
{
    public class SmartTefExceptionConstant
    {
        public const string ErroAoCancelarTef = "Erro ao cancelar operação TEF da Smart TEF";

        public const string TipoPagamentoNaoEncontrado = "Tipo de pagamento não encontrado: {0}";
    }
}
