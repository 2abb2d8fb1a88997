/*
 * Holds const POS messages for a missing serial and an invalid payment method.
 */
namespace ConstantManager.Exceptions
{
    public class StoneExceptionMessage
    {
        public const string NenhumSerialInformado = "Sem serial Pos informado";

        public const string FormaDePagamentoInvalida = "Tipo de forma de pagamento inválida para Pos";
    }
}
