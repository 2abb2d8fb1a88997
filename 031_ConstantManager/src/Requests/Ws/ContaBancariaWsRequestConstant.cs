/*
 * Route and query names for listing bank accounts with no filter.
 */
namespace ConstantManager.Requests.Ws
{
    public class ContaBancariaWsRequestConstant : WsRequestConstantBase
    {
        public const string ServiceName = "/ContaBancariaWS.svc/";

        public const string FunctionList = "list";
        public const string FunctionListRequest = "/ContaBancariaWS.svc/list";

        /// <summary>
        /// Unlike most siblings, the template constant keeps the Function prefix in its name.
        /// </summary>
        public const string FunctionListUriTemplate      = "list?token={token}&droidVersion={droidVersion}";
    }
}
