/*
 * Route and query names for listing active card administrators, filtered by an isPix flag in the
 * query string.
 */
namespace ConstantManager.Requests.Ws
{
    public class AdministradoraCartaoWsRequestConstant : WsRequestConstantBase
    {
        public const string ServiceName = "/AdministradoraCartaoWS.svc/";

        public const string FunctionListAtivos       = "listAtivos";
        public const string FunctionListAtivosRequest = "/AdministradoraCartaoWS.svc/listAtivos";

        public const string ListAtivosUriTemplate = "listAtivos?token={token}&droidVersion={droidVersion}&isPix={isPix}";

        /// <summary>
        /// Matches the {isPix} placeholder in ListAtivosUriTemplate.
        /// </summary>
        public const string IsPixParameter = "isPix";
    }
}
