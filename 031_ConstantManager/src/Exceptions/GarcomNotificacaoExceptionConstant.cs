/*
 * Waiter notification checks: table not given and invalid request date.
 */
namespace ConstantManager.Exceptions
{
    public class GarcomNotificacaoExceptionConstant
    {
        public const string MesaNoInformada = "Mesa não informada.";

        public const string DataSolicitacaoInvalida = "Data solicitação inválida.";
    }
}
