/*
 * Route and query names for financial movements. The calls list the receipts of a movimento,
 * summarise an installment payment, load one entry by ide, and remove or undo an entry. The remove
 * and undo calls put only token and droidVersion in the query string.
 */
namespace ConstantManager.Requests.Ws
{
    public class MovimentoFinanceiroWsRequestConstant : WsRequestConstantBase
    {
        public const string ServiceName = "/MovimentoFinanceiroWS.svc/";

        public const string FunctionListRecebimentos        = "listRecebimentos";
        public const string FunctionListRecebimentosRequest = "/MovimentoFinanceiroWS.svc/listRecebimentos";

        public const string FunctionListResumoPagamentoParcelado = "listResumoPagamentoParcelado";
        public const string FunctionListResumoPagamentoParceladoRequest = "/MovimentoFinanceiroWS.svc/listResumoPagamentoParcelado";

        /// <summary>
        /// The constant drops ByIde from its name, but the service path keeps it.
        /// </summary>
        public const string FunctionRemoveMovimentoFinanceiro        = "removeMovimentoFinanceiroByIde";
        public const string FunctionRemoveMovimentoFinanceiroRequest = "/MovimentoFinanceiroWS.svc/removeMovimentoFinanceiroByIde";

        /// <summary>
        /// The constant name says GetFinanceiroByIde while the path is getMovimentoFinanceiroByIde.
        /// </summary>
        public const string FunctionGetFinanceiroByIde        = "getMovimentoFinanceiroByIde";
        public const string FunctionGetFinanceiroByIdeRequest = "/MovimentoFinanceiroWS.svc/getMovimentoFinanceiroByIde";

        public const string FunctionDesefetivaMovimentoFinanceiro        = "desefetivaMovimentoFinanceiro";
        public const string FunctionDesefetivaMovimentoFinanceiroRequest = "/MovimentoFinanceiroWS.svc/desefetivaMovimentoFinanceiro";


        public const string ListRecebimentosUriTemplate = "listRecebimentos?token={token}&droidVersion={droidVersion}&movimentoIde={movimentoIde}";
        /// <summary>
        /// For example, a summary for movimento 15, method 2 and installment option 4 receiving 300
        /// fills those four keys by name.
        /// </summary>
        public const string ListResumoPagamentoParceladoUriTemplate = "listResumoPagamentoParcelado?token={token}&droidVersion={droidVersion}&movimentoIde={movimentoIde}&formaPagamentoIde={formaPagamentoIde}&formaPagamentoParcelaIde={formaPagamentoParcelaIde}&valorRecebimento={valorRecebimento}";

        /// <summary>
        /// Carries no key for the entry to remove in its query string.
        /// </summary>
        public const string RemoveMovimentoFinanceiroUriTemplate = "removeMovimentoFinanceiroByIde?token={token}&droidVersion={droidVersion}";

        /// <summary>
        /// The only template here keyed by movimentoFinanceiroIde rather than movimentoIde.
        /// </summary>
        public const string GetMovimentoFinanceiroByIdeUriTemplate = "getMovimentoFinanceiroByIde?token={token}&droidVersion={droidVersion}&movimentoFinanceiroIde={movimentoFinanceiroIde}";

        public const string DesefetivaMovimentoFinanceiroUriTemplate = "desefetivaMovimentoFinanceiro?token={token}&droidVersion={droidVersion}";

        /// <summary>
        /// Each key's value matches its placeholder spelling in the templates above.
        /// </summary>
        public const string MovimentoFinanceiroIdeParameter = "movimentoFinanceiroIde";
        public const string MovimentoIdeParameter = "movimentoIde";
        public const string FormaPagamentoIdeParameter = "formaPagamentoIde";
        public const string ValorRecebimentoParameter = "valorRecebimento";
        public const string FormaPagamentoParcelaIdeParameter = "formaPagamentoParcelaIde";
    }
}
