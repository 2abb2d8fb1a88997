/*
 * Card and Pix payment methods numbered 0 to 2; debit is the default.
 */
namespace Entity.Enumerators.TefEnumerators.SmartTefEnumerators
{
    public enum PaymentMethodEnumerator
    {
        CartaoDebito = 0,
        CartaoCredito = 1,
        PagamentoInstantaneoPIX = 2
    }
}
