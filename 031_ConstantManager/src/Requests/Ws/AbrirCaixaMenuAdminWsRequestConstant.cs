/*
 * Route and query names for the service call that checks whether a cash register is open. The
 * Request constant is the ServiceName followed by the function name. The template's placeholders
 * are filled by name.
 */
namespace ConstantManager.Requests.Ws
{
    public class AbrirCaixaMenuAdminWsRequestConstant : WsRequestConstantBase
    {
        public const string ServiceName = "/AbrirCaixaMenuAdminWS.svc/";

        public const string FunctionVerificarCaixaAberto        = "verificarCaixaAberto";
        /// <summary>
        /// Written out as a literal rather than built from ServiceName, so renaming the service
        /// means editing both strings.
        /// </summary>
        public const string FunctionVerificarCaixaAbertoRequest = "/AbrirCaixaMenuAdminWS.svc/verificarCaixaAberto";

        public const string FunctionVerificarCaixaAbertoUriTemplate = "verificarCaixaAberto?token={token}&droidVersion={droidVersion}&User__Ide={User__Ide}";

        /// <summary>
        /// Must equal the {User__Ide} placeholder in the template above, including the double
        /// underscore.
        /// </summary>
        public const string FuncionarioIdeParameter = "User__Ide";
    }
}
