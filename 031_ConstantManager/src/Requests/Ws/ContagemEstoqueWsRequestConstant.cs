/*
 * Route names for mobile stock-count calls. The service sits at a plain /contagemEstoque/ route
 * rather than a .svc path. Each function lies under a mobile/ subpath.
 */
namespace ConstantManager.Requests.Ws
{
    public class ContagemEstoqueWsRequestConstant : WsRequestConstantBase
    {
        public const string ServiceName = "/contagemEstoque/";

        /// <summary>
        /// The function name itself contains a slash, so the Request path is /contagemEstoque/ plus
        /// mobile/addItemForMobile.
        /// </summary>
        public const string FunctionAddItemContagemForMobile = "mobile/addItemForMobile";
        public const string FunctionAddItemContagemForMobileRequest = "/contagemEstoque/mobile/addItemForMobile";

        public const string FunctionSaveContagemForMobile = "mobile/saveForMobile";
        public const string FunctionSaveContagemForMobileRequest = "/contagemEstoque/mobile/saveForMobile";

        public const string FunctionAjustePrecoContagemForMobile = "mobile/ajustePrecoContagemForMobile";
        public const string FunctionAjustePrecoContagemForMobileRequest = "/contagemEstoque/mobile/ajustePrecoContagemForMobile";

        /// <summary>
        /// These templates equal the function names and carry no query string, so no token or
        /// droidVersion placeholders are filled for these calls.
        /// </summary>
        public const string AddItemContagemForMobileUriTemplate = "mobile/addItemForMobile";
        public const string SaveContagemForMobileUriTemplate = "mobile/saveForMobile";
        public const string FunctionAjustePrecoContagemForMobileUriTemplate = "mobile/ajustePrecoContagemForMobile";
    }
}
