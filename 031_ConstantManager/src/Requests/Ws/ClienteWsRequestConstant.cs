/*
 * Route and query names for customer calls. These search by name, load by ide, register a
 * customer, move a customer onto a movimento, and attach a customer to a table's comanda. Each
 * template starts with token and droidVersion and then adds the keys defined at the bottom of the
 * class.
 */
namespace ConstantManager.Requests.Ws
{
    public class ClienteWsRequestConstant : WsRequestConstantBase
    {
        public const string ServiceName = "/ClienteWS.svc/";

        public const string FunctionListCliente        = "listCliente";
        public const string FunctionListClienteRequest = "/ClienteWS.svc/listCliente";

        public const string FunctionChangeClienteMovimento        = "changeClienteMovimento";
        public const string FunctionChangeClienteMovimentoRequest = "/ClienteWS.svc/changeClienteMovimento";

        public const string FunctionCadastrarCliente        = "cadastrarCliente";
        public const string FunctionCadastrarClienteRequest = "/ClienteWS.svc/cadastrarCliente";

        public const string FunctionGetCliente        = "getCliente";
        public const string FunctionGetClienteRequest = "/ClienteWS.svc/getCliente";

        public const string FunctionAtrelaClienteComanda        = "atrelaClienteComanda";
        public const string FunctionAtrelaClienteComandaRequest = "/ClienteWS.svc/atrelaClienteComanda";

        /// <summary>
        /// The template is named for the nome filter, but its function is plain listCliente.
        /// </summary>
        public const string ListClienteNomeUriTemplate      = "listCliente?token={token}&droidVersion={droidVersion}&nome={nome}";
        public const string ChangeClienteMovimentoUriTemplate = "changeClienteMovimento?token={token}&droidVersion={droidVersion}&clienteCodigo={clienteCodigo}&ideMovimento={ideMovimento}";
        /// <summary>
        /// No customer fields appear in this query string; only token and droidVersion are sent
        /// there.
        /// </summary>
        public const string CadastrarClienteUriTemplate = "cadastrarCliente?token={token}&droidVersion={droidVersion}";
        public const string GetClienteUriTemplate       = "getCliente?token={token}&droidVersion={droidVersion}&ide={ide}";
        /// <summary>
        /// Needs three keys together: the customer code, the table number and the seller's ide.
        /// </summary>
        public const string AtrelaClienteComandaUriTemplate = "atrelaClienteComanda?token={token}&droidVersion={droidVersion}&clienteCodigo={clienteCodigo}&numeroMesa={numeroMesa}&ideVendedor={ideVendedor}";

        /// <summary>
        /// Each value must match a placeholder spelling above. For example, clienteCodigo appears
        /// in both the changeClienteMovimento and atrelaClienteComanda templates.
        /// </summary>
        public const string NomeParameter = "nome";
        public const string IdeMovimentoParameter = "ideMovimento";
        public const string ClienteCodigoParameter = "clienteCodigo";

        /// <summary>
        /// The bare key ide also serves the getCliente template. The login and combinado classes
        /// use the same spelling for their own ids.
        /// </summary>
        public const string IdeParameter = "ide";
        public const string NumeroMesaParameter = "numeroMesa";
        public const string IdeVendedorParameter = "ideVendedor";
    }
}
