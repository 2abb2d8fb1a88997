namespace ConstantManager.Requests.Ws
{
    public class ConfiguracaoWsRequestConstant : WsRequestConstantBase
    {
        /// <summary>
        /// The route that Global.asax.cs adds for ConfiguracaoWS; the client can only reach the
        /// service if the server path is spelled exactly the same way.
        /// </summary>
        public const string ServiceName = "/configuracao/";

        public const string FunctionContagemEstoqueConfig = "contagemEstoqueConfig";
        /// <summary>
        /// The {filial} placeholder must match FilialParameter. This is the only template here that
        /// carries no token or droidVersion.
        /// </summary>
        public const string FunctionGetContagemEstoqueConfig = "contagemEstoqueConfig?filial={filial}";

        public const string FilialParameter = "filial";
    }
}
