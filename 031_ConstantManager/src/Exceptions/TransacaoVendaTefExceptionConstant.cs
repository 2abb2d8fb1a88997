/*
 * Holds TEF sale messages: the manager was not detected, and the TEF operation or the sale
 * operation was not confirmed.
 */
namespace ConstantManager.Exceptions
{
    public class TransacaoVendaTefExceptionConstant
    {
        public const string GerenciadorNaoDetectado = "Não foi possível detectar o gerenciador TEF.";

        public const string OperacaoNaoConfirmada = "Não foi possível confirmar a operação TEF.";

        public const string OperacaoVendaNaoConfirmada = "Não foi possível confirmar a operação de venda.";
    }
}
