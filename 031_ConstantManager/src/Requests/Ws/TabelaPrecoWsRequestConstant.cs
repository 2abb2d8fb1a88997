/*
 * Route names for searching price tables at a plain /tabelaPreco/ route; no query template is
 * defined here.
 */
namespace ConstantManager.Requests.Ws
{
    public class TabelaPrecoWsRequestConstant : WsRequestConstantBase
    {
        public const string ServiceName = "/tabelaPreco/";

        public const string FunctionListTabelaPreco         = "search";
        public const string FunctionListTabelaPrecoRequest  = "/tabelaPreco/search";
    }
}
