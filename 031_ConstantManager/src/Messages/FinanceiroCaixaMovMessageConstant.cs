/*
 * Holds cash-movement texts: a zero-balance prompt with its title and a progress line whose
 * {0}/{1} take position and total and whose {2} takes the account, as in "Baixando conta 2/5:
 * ...".
 */
namespace ConstantManager.Messages
{
    public class FinanceiroCaixaMovMessageConstant
    {
        public const string DESEJA_ZERAR_VALORES = "Existem valores pendentes de movimentos realizados no retaguarda neste caixa. Deseja zerar esses valores antes da abertura?";
        public const string DESEJA_ZERAR_VALORES_TITULO = "Zerar caixa";
        public const string BaixaAutomatica = "Baixando conta {0}/{1}: {2}";
        public const string BaixaRealizadaComSucesso = "Todas as baixas foram realizadas";
    }
}
