/*
 * User-facing texts and format patterns for card-terminal activation, transaction, refund and
 * progress screens.
 */
namespace EntityDroid.Constants.Messages
{
    public class PagBankMenssageConstant
    {
        public const string TerminalAtivado = "Terminal ativado";
        public const string TitleTransacao = "Transação";
        public const string TitleEstorno = "Estorno";
        /// <summary>
        /// Composite format with one slot, so 25.50 formatted as text gives "Valor: 25.50".
        /// </summary>
        public const string Valor = "Valor: {0}";
        /// <summary>
        /// Takes the installment number and then the total, so 2 and 3 give "2/3".
        /// </summary>
        public const string ValorParcela = "{0}/{1}";
        public const string TransacaoConcluida = "Transação concluída com sucesso";
        /// <summary>
        /// Kept as a string so the leading zeros survive; parsed as an int it would become 0.
        /// </summary>
        public const string CodigoTransacaoConcluida = "0000";
        public const string Cancelando = "Cancelando...";
        public const string EstornoConcluido = "Estorno concluído com sucesso";
        public const string DescricaoEstorno = "Estorno da transação";
    }
}
