/*
 * Route and query names for employee calls: listing waiters for a device, a search function, and
 * four per-employee checks. The checks cover cancelling financial entries, an open cash register,
 * the admin menu and receiving sales. Those four checks share one template shape keyed by
 * funcionarioIde.
 */
namespace ConstantManager.Requests.Ws
{
    public class FuncionarioWsRequestConstant : WsRequestConstantBase
    {
        public const string ServiceName = "/FuncionarioWS.svc/";

        public const string FunctionListGarcom             = "listGarcom";
        /// <summary>
        /// The value is the bare function name search. No Request path or template for it is
        /// defined here.
        /// </summary>
        public const string FunctionSearchMobileFuncionario = "search";
        public const string FunctionListGarcomRequest      = "/FuncionarioWS.svc/listGarcom";

        public const string FunctionCheckPermissaoToCancelFinanceiro        = "checkPermissaoToCancelFinanceiro";
        public const string FunctionCheckPermissaoToCancelFinanceiroRequest = "/FuncionarioWS.svc/checkPermissaoToCancelFinanceiro";

        /// <summary>
        /// Differs from AbrirCaixaMenuAdminWsRequestConstant's verificarCaixaAberto in service,
        /// function spelling and employee key.
        /// </summary>
        public const string FunctionVerificaCaixaIsAberto        = "verificaCaixaIsAberto";
        public const string FunctionVerificaCaixaIsAbertoRequest = "/FuncionarioWS.svc/verificaCaixaIsAberto";

        public const string FunctionPermiteAcessarMenuAdministrativo        = "permiteAcessarMenuAdministrativo";
        public const string FunctionPermiteAcessarMenuAdministrativoRequest = "/FuncionarioWS.svc/permiteAcessarMenuAdministrativo";

        public const string FunctionPermiteReceberVendas        = "permiteReceberVendas";
        public const string FunctionPermiteReceberVendasRequest = "/FuncionarioWS.svc/permiteReceberVendas";


        /// <summary>
        /// The macAddress and hostName placeholders have no key constants in this class.
        /// </summary>
        public const string ListGarcomUriTemplate   = "listGarcom?token={token}&droidVersion={droidVersion}&macAddress={macAddress}&hostName={hostName}";

        /// <summary>
        /// These four templates differ only in the function name; each adds funcionarioIde after
        /// token and droidVersion.
        /// </summary>
        public const string FunctionCheckPermissaoToCancelFinanceiroUriTemplate = "checkPermissaoToCancelFinanceiro?token={token}&droidVersion={droidVersion}&funcionarioIde={funcionarioIde}";
        public const string FunctionVerificaCaixaIsAbertoUriTemplate            = "verificaCaixaIsAberto?token={token}&droidVersion={droidVersion}&funcionarioIde={funcionarioIde}";
        public const string FunctionPermiteAcessarMenuAdministrativoUriTemplate = "permiteAcessarMenuAdministrativo?token={token}&droidVersion={droidVersion}&funcionarioIde={funcionarioIde}";
        public const string FunctionPermiteReceberVendasUriTemplate             = "permiteReceberVendas?token={token}&droidVersion={droidVersion}&funcionarioIde={funcionarioIde}";


        /// <summary>
        /// Fills {funcionarioIde} in all four check templates. It is the same key as
        /// FormaPagamentoWsRequestConstant.FuncionarioIdeParameter.
        /// </summary>
        public const string FuncionarioIdeParameter = "funcionarioIde";
    }
}
