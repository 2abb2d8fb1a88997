/*
 * Route and query names for listing active wallet bank accounts.
 */
namespace ConstantManager.Requests.Ws
{
    public class ContaBancariaCarteiraWsRequestConstant : WsRequestConstantBase
    {
        public const string ServiceName = "/ContaBancariaCarteiraWS.svc/";

        public const string FunctionListAtivos = "listAtivos";
        public const string FunctionListAtivosRequest = "/ContaBancariaCarteiraWS.svc/listAtivos";

        /// <summary>
        /// Only token and droidVersion are sent, so the call takes no filter.
        /// </summary>
        public const string ListAtivosUriTemplate      = "listAtivos?token={token}&droidVersion={droidVersion}";
    }
}
