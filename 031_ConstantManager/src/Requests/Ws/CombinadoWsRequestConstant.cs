/*
 * Route and query names for listing the combinations tied to a product. One call sends ide and
 * combinado after token and droidVersion.
 */
namespace ConstantManager.Requests.Ws
{
    public class CombinadoWsRequestConstant : WsRequestConstantBase
    {
        public const string ServiceName = "/CombinadoWS.svc/";

        public const string FunctionListCombinadosByProduto = "listCombinadosByProduto";
        public const string FunctionListCombinadosByProdutoRequest = "/CombinadoWS.svc/listCombinadosByProduto";

        /// <summary>
        /// Named without the Uri part that sibling template constants carry, though it plays the
        /// same role.
        /// </summary>
        public const string ListCombinadosByProdutoTemplate = "listCombinadosByProduto?token={token}&droidVersion={droidVersion}&ide={ide}&combinado={combinado}";

        /// <summary>
        /// The value is the generic key ide, which fills {ide} in the template.
        /// </summary>
        public const string IdeCombinadoClassificacao = "ide";
        public const string Combinado = "combinado";
    }
}
