/*
 * Confirmation messages shown after the cash register is opened or closed.
 */
namespace EntityDroid.Constants.Messages
{
    public class FinanceiroCaixaMessageConstant
    {
        public const string CaixaAbertoComSucesso = "Caixa aberto com sucesso!";
        public const string CaixaFechadoComSucesso = "Caixa fechado com sucesso!";
    }
}
