/*
 * Route and query names for the payment service. It lists payment methods with amounts, adds a
 * financial entry or a customer credit, lists down-payment entries, and checks a payment before it
 * is made. The templates fill their placeholders by name from the keys at the bottom. Several keys
 * are shared with the installment and financial-movement classes.
 */
namespace ConstantManager.Requests.Ws
{
    public class FormaPagamentoWsRequestConstant : WsRequestConstantBase
    {
        public const string ServiceName = "/FormaPagamentoWS.svc/";

        public const string FunctionListWithValoresByRecebimento = "listWithValoresByRecebimento";
        public const string FunctionListWithValoresByRecebimentoRequest = "/FormaPagamentoWS.svc/listWithValoresByRecebimento";

        /// <summary>
        /// The constant says AddFinanceiroMovimento, but the service path is the shorter
        /// addFinanceiro.
        /// </summary>
        public const string FunctionAddFinanceiroMovimento = "addFinanceiro";
        public const string FunctionAddFinanceiroMovimentoRequest = "/FormaPagamentoWS.svc/addFinanceiro";

        /// <summary>
        /// Has a Request path but no query template in this class.
        /// </summary>
        public const string FunctionAddFinanceiroCreditoCliente = "addFinanceiroCreditoCliente";
        public const string FunctionAddFinanceiroCreditoClienteRequest = "/FormaPagamentoWS.svc/addFinanceiroCreditoCliente";

        public const string FunctionListEntradasForRecebimento = "listEntradasForRecebimento";
        public const string FunctionListEntradasForRecebimentoRequest = "/FormaPagamentoWS.svc/listEntradasForRecebimento";

        public const string FunctionValidPagamento = "validPagamento";
        public const string FunctionValidPagamentoRequest = "/FormaPagamentoWS.svc/validPagamento";

        /// <summary>
        /// Carries only token and droidVersion in its query string.
        /// </summary>
        public const string AddFinanceiroMovimentoUriTemplate = "addFinanceiro?token={token}&droidVersion={droidVersion}";
        /// <summary>
        /// modeloDroid is sent with the amount received, alongside the usual token and
        /// droidVersion.
        /// </summary>
        public const string ListWithValoresByRecebimentoUriTemplate = "listWithValoresByRecebimento?token={token}&droidVersion={droidVersion}&valorRecebimento={valorRecebimento}&modeloDroid={modeloDroid}";
        /// <summary>
        /// Takes the same four keys as ListResumoPagamentoParceladoUriTemplate in
        /// MovimentoFinanceiroWsRequestConstant.
        /// </summary>
        public const string ListEntradasForRecebimentoUriTemplate = "listEntradasForRecebimento?token={token}&droidVersion={droidVersion}&formaPagamentoIde={formaPagamentoIde}&movimentoIde={movimentoIde}&formaPagamentoParcelaIde={formaPagamentoParcelaIde}&valorRecebimento={valorRecebimento}";
        /// <summary>
        /// Puts movimentoIde before formaPagamentoIde, the reverse of
        /// ListEntradasForRecebimentoUriTemplate. Each placeholder is still named.
        /// </summary>
        public const string ValidPagamentoUriTemplate = "validPagamento?token={token}&droidVersion={droidVersion}&movimentoIde={movimentoIde}&formaPagamentoIde={formaPagamentoIde}&valorRecebimento={valorRecebimento}";

        /// <summary>
        /// In the templates of this class, only valorRecebimento, formaPagamentoIde, movimentoIde,
        /// formaPagamentoParcelaIde and modeloDroid appear as placeholders.
        /// </summary>
        public const string FuncionarioIdeParameter               = "funcionarioIde";
        public const string ValorRecebimentoParameter             = "valorRecebimento";
        public const string ValorDinheiroComDescontoParameter     = "valorDinheiroComDesconto";
        public const string FormaPagamentoIdeParameter            = "formaPagamentoIde";
        public const string MovimentoIdeParameter                 = "movimentoIde";
        public const string ContaBancariaIdeParameter             = "contaBancariaIde" ;
        public const string ContaBancariaCarteiraIdeParameter     = "contaBancariaCarteiraIde" ;
        public const string VencimentoFinanceiroParameter         = "vencimentoFinanceiro";
        public const string ParcelaQtdeParameter                  = "parcelaQtde";
        public const string AdministradoraCartaoIdeParameter      = "administradoraCartaoIde";
        public const string CartaoNumeroParameter                 = "cartaoNumero";
        /// <summary>
        /// This key starts with a capital letter, unlike every other key here. Keep its spelling
        /// exactly.
        /// </summary>
        public const string CodigoOrValorCreditoClienteParameter  = "CodigoOrValorCreditoCliente";
        public const string IsPagamentoPorCodigoBarrasParameter   = "isPagamentoPorCodigoBarras";
        public const string FormaPagamentoEntradaIdeParameter     = "formaPagamentoEntradaIde";
        public const string FormaPagamentoParcelaIdeParameter     = "formaPagamentoParcelaIde";
        public const string ModeloDroidParameter                  = "modeloDroid";
    }
}
