/*
 * Route and query names for fetching the branch (filial) record.
 */
namespace ConstantManager.Requests.Ws
{
    public class FilialWsRequestConstant : WsRequestConstantBase
    {
        public const string ServiceName = "/FilialWS.svc/";

        public const string FunctionGet      = "get";
        /// <summary>
        /// Has no matching Request path or template in this class, unlike FunctionGet.
        /// </summary>
        public const string FunctionGetForWeb = "getForWeb";
        public const string FunctionGetRequest = "/FilialWS.svc/get";

        public const string FunctionGetUriTemplate      = "get?token={token}&droidVersion={droidVersion}";
    }
}
