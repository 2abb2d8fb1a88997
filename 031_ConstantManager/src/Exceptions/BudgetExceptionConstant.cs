/*
 * Holds budget validation messages for invalid payable and receivable account plans, copy attempts
 * while compare mode is on, and pasting with nothing copied.
 */
namespace ConstantManager.Exceptions
{
    public class BudgetExceptionConstant
    {
        public const string PLANO_CONTA_PAGAR_INVALIDO = "Plano de conta Pagar é inválido";
        public const string PLANO_CONTA_RECEBIVEL_INVALIDO = "Plano de conta Recebível é inválido";
        public const string NAO_PERMITE_COPIAR_MODO_COMPARAR = "Não permite copiar com modo comparação ativo, ative o modo de um mês";
        public const string NAO_TEM_ITEM_COPIADO = "Não tem Budget copiado";
        /// <summary>
        /// These two texts cover the receivable and payable sides and differ only in that word.
        /// Each rejects a level-3 plan that has no level-1 plans associated with it.
        /// </summary>
        public const string PlanoConta3RecebivelSemNivel1 = "Não é possível informar um plano de contas à receber sem planos de nível 1 associados.";
        public const string PlanoConta3PagarSemNivel1 = "Não é possível informar um plano de contas à pagar sem planos de nível 1 associados.";
    }
}
