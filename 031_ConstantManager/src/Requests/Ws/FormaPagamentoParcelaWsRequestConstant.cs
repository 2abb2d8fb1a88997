/*
 * Route and query names for listing the installment options of a payment method, for a given
 * movimento and amount received.
 */
namespace ConstantManager.Requests.Ws
{
    public class FormaPagamentoParcelaWsRequestConstant : WsRequestConstantBase
    {
        public const string ServiceName = "/FormaPagamentoParcelaWS.svc/";

        public const string FunctionListParcelas = "listParcelas";
        public const string FunctionListParcelasRequest = "/FormaPagamentoParcelaWS.svc/listParcelas";

        /// <summary>
        /// For example, a call for method 2 on movimento 15 receiving 100 fills
        /// formaPagamentoIde=2, movimentoIde=15 and valorRecebimento=100.
        /// </summary>
        public const string ListParcelasUriTemplate      = "listParcelas?token={token}&droidVersion={droidVersion}&formaPagamentoIde={formaPagamentoIde}&movimentoIde={movimentoIde}&valorRecebimento={valorRecebimento}";

        /// <summary>
        /// These three keys match the three non-common placeholders above, one each.
        /// </summary>
        public const string ValorRecebimentoParameter   = "valorRecebimento";
        public const string FormaPagamentoIdeParameter  = "formaPagamentoIde";
        public const string MovimentoIdeParameter       = "movimentoIde";
    }
}
