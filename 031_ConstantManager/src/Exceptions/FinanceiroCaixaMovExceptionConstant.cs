/*
 * Supplies Portuguese messages for cash register opening, closing, transfers and balance limits as
 * public const strings; two of them carry a {0} placeholder for string.Format.
 */
namespace ConstantManager.Exceptions
{
    public class FinanceiroCaixaMovExceptionConstant
    {
        public const string NAO_TEM_CAIXA_ABERTO = "Não tem caixa aberto!";
        public const string NECESSARIO_ABRIR_CAIXA = "É necessário abrir o caixa do usuário";
        public const string SELECIONAR_CAIXA = "Selecione um caixa.";
        public const string CAIXA_FECHADO_OU_SEM_VALORES = "Caixa já fechado ou sem valores.";
        /// <summary>
        /// Identical text to SemCaixaDestino below; they are separate constants, so a wording
        /// change in one does not reach the other.
        /// </summary>
        public const string CAIXA_DESTINO_NAO_CONFIGURADO = "Caixa informado não possui caixa destino configurado";
        public const string MovimentacaoZerada = "Movimentação zerada. Informe um valor.";
        public const string SaldoInicialDiferenteDoEsperado = "Saldo inicial diferente do esperado";
        public const string CaixaFechadoGalnoVia = "Esse caixa só pode ser fechado no MibeVio web.";
        public const string LimiteDeSaldoDinheiroNoCaixaAtingido = "Limite de saldo em dinheiro no caixa atingido";
        public const string CaixaObrigatorio = "É obrigatório informar o caixa";
        public const string SemCaixaDestino = "Caixa informado não possui caixa destino configurado";
        public const string CaixaJaAberto = "O caixa já se encontra aberto para o usuário";
        public const string SaldoInicialNegativo = "Saldo inicial não pode ser negativo";
        public const string CaixaNaoZerado = "Saldo pendente no caixa contínuo. Para abrir caixa no PDV ele deve estar zerado.";
        /// <summary>
        /// Format string whose {0} takes the list of allowed models. For example,
        /// string.Format(PixSaqueIndisponivelParaTef, "A, B") ends with modelo(s): A, B, and
        /// PixTrocoIndisponivelParaTef follows the same pattern.
        /// </summary>
        public const string PixSaqueIndisponivelParaTef = "Pix saque disponível apenas para o(s) modelo(s): {0}";
        public const string PixTrocoIndisponivelParaTef = "Pix troco disponível apenas para o(s) modelo(s): {0}";
    }
}
