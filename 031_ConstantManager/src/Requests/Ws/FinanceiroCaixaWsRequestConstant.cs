/*
 * Route and query names for the cash-register open and close flow. Each side has an initialize
 * call for its screen, keyed by the employee's User__Ide, and an action call: abrirCaixa or
 * fecharCaixa.
 */
namespace ConstantManager.Requests.Ws
{
    public class FinanceiroCaixaWsRequestConstant : WsRequestConstantBase
    {
        public const string ServiceName = "/FinanceiroCaixaWS.svc/";

        public const string FunctionInitializeTelaAberturaCaixa = "initializeTelaAberturaCaixa";
        public const string FunctionInitializeTelaFechamentoCaixa = "initializeTelaFechamentoCaixa";

        public const string FunctionInitializeTelaAberturaCaixaRequest = "/FinanceiroCaixaWS.svc/initializeTelaAberturaCaixa";
        /// <summary>
        /// abrirCaixa and fecharCaixa have Request paths but no query templates defined here.
        /// </summary>
        public const string FunctionAbrirCaixa = "abrirCaixa";
        public const string FunctionAbrirCaixaRequest = "/FinanceiroCaixaWS.svc/abrirCaixa";

        public const string FunctionInitializeTelaFechamentoCaixaRequest = "/FinanceiroCaixaWS.svc/initializeTelaFechamentoCaixa";
        public const string FunctionFecharCaixa = "fecharCaixa";
        public const string FunctionFecharCaixaRequest = "/FinanceiroCaixaWS.svc/fecharCaixa";

        /// <summary>
        /// Both initialize templates share the same three placeholders and differ only in the
        /// function name.
        /// </summary>
        public const string InitializeTelaAberturaCaixaUriTemplate = "initializeTelaAberturaCaixa?token={token}&droidVersion={droidVersion}&User__Ide={User__Ide}";
        public const string InitializeTelaFechamentoCaixaUriTemplate = "initializeTelaFechamentoCaixa?token={token}&droidVersion={droidVersion}&User__Ide={User__Ide}";

        /// <summary>
        /// Same value as AbrirCaixaMenuAdminWsRequestConstant's key, double underscore included.
        /// FuncionarioWsRequestConstant uses funcionarioIde instead.
        /// </summary>
        public const string FuncionarioIdeParameter = "User__Ide";
    }
}
