/*
 * Route and query names for looking up an address by postal code (cep).
 */
namespace ConstantManager.Requests.Ws
{
    public class EnderecoWsRequestConstant : WsRequestConstantBase
    {
        public const string ServiceName       = "/EnderecoWS.svc/";

        public const string FunctionGetEndereco        = "getEndereco";
        public const string FunctionGetEnderecoRequest = "/EnderecoWS.svc/getEndereco";

        /// <summary>
        /// The name starts with a lowercase g, unlike sibling constants. Callers must use that
        /// exact spelling.
        /// </summary>
        public const string getEnderecoUriTemplate = "getEndereco?token={token}&droidVersion={droidVersion}&cep={cep}";

        public const string CepParameter = "cep";
    }
}
