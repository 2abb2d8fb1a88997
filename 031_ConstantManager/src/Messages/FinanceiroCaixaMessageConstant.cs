/*
 * Const texts for cash-register operations; TransferenciaContaBancariaParaCaixa takes the amount
 * as {0} after "R$ " and the account as {1}.
 */
namespace ConstantManager.Messages
{
    public class FinanceiroCaixaMessageConstant
    {
        public const string GERADO_CREDITO_TROCO_SAIDA = "Gerado crédito de troco na Saída:";
        public const string ZERAR_CAIXA = "Transferência de saldo remanescente para acerto.";
        public const string CaixaFechadoComSucesso = "Caixa fechado com sucesso";
        public const string TransferenciaContaBancariaParaCaixa = "Recebimento da transferência de R$ {0} da conta {1}";
    }
}
