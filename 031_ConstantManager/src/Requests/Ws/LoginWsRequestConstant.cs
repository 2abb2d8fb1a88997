/*
 * Route and query names for the login service. startLogin sends token, droidVersion, ide and
 * senha. startLoginMobile sends only ide and senha. checkServidor takes no query string.
 */
namespace ConstantManager.Requests.Ws
{
    public class LoginWsRequestConstant : WsRequestConstantBase
    {
        public const string ServiceName = "/LoginDroidWS.svc/";

        public const string FunctionStartLogin = "startLogin";
        public const string FunctionStartLoginMobile = "startLoginMobile";
        public const string FunctionStartLoginRequest = "/LoginDroidWS.svc/startLogin";
        public const string FunctionStartLoginMobileRequest = "/LoginDroidWS.svc/startLoginMobile";

        public const string FunctionCheckServidor        = "checkServidor";
        public const string FunctionCheckServidorRequest = "/LoginDroidWS.svc/checkServidor";

        public const string StartLoginUriTemplate   = "startLogin?token={token}&droidVersion={droidVersion}&ide={ide}&senha={senha}";
        /// <summary>
        /// Equal to the bare function name, so the call carries no placeholders.
        /// </summary>
        public const string CheckServidorUriTemplate   = "checkServidor";
        /// <summary>
        /// Named without the UriTemplate suffix, and sends no token or droidVersion.
        /// </summary>
        public const string StartLoginMobile = "startLoginMobile?ide={ide}&senha={senha}";


        /// <summary>
        /// These two keys fill {ide} and {senha} in both login templates.
        /// </summary>
        public const string IdeParameter   = "ide";
        public const string SenhaParameter = "senha";
    }
}
