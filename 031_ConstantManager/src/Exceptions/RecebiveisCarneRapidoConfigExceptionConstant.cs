/*
 * Holds the one required-field message for this receivables configuration, the chart-of-accounts
 * check.
 */
namespace ConstantManager.Exceptions
{
    public class RecebiveisCarneRapidoConfigExceptionConstant
    {
        public const string PLANO_CONTAS_OBRIGATORIO = "Plano de contas é obrigatório.";
    }
}
