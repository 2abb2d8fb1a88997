/*
 * Route and query names for listing the add-ons of one product. Each call sends token,
 * droidVersion and codProduto in the query string.
 */
namespace ConstantManager.Requests.Ws
{
    public class AdicionalWsRequestConstant : WsRequestConstantBase
    {
        public const string ServiceName  = "/AdicionalWS.svc/";

        public const string FunctionListAdicionaisByProduto        = "listAdicionaisByProduto";
        public const string FunctionListAdicionaisByProdutoRequest = "/AdicionalWS.svc/listAdicionaisByProduto";

        public const string ListAdicionaisByProdutoUriTemplate = "listAdicionaisByProduto?token={token}&droidVersion={droidVersion}&codProduto={codProduto}";

        /// <summary>
        /// Its value fills the {codProduto} placeholder, so both spellings must stay identical.
        /// </summary>
        public const string CodProdutoParameter = "codProduto";
    }
}
