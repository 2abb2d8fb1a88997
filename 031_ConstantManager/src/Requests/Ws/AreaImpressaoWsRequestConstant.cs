/*
 * Route and query names for the print service, which is reached at ImpressaoWS.svc rather than a
 * path named after this class. One call sends a free-text message for a table to a print area. The
 * other lists the print areas and needs only token and droidVersion.
 */
namespace ConstantManager.Requests.Ws
{
    public class AreaImpressaoWsRequestConstant : WsRequestConstantBase
    {
        public const string ServiceName = "/ImpressaoWS.svc/";

        /// <summary>
        /// Here the Request path comes before the function name, the reverse of most sibling
        /// classes. The values follow the same pattern.
        /// </summary>
        public const string FunctionPrintMensagemCozinhaRequest = "/ImpressaoWS.svc/printMensagemCozinha";
        public const string FunctionPrintMensagemCozinha = "printMensagemCozinha";

        public const string FunctionListAreasImpressaoRequest = "/ImpressaoWS.svc/listAreasImpressao";
        public const string FunctionListAreasImpressao = "listAreasImpressao";

        /// <summary>
        /// C# folds these concatenated literals into one constant. The result is
        /// printMensagemCozinha?token={token}&amp;droidVersion={droidVersion}&amp;numeroMesa=...
        /// with no separators lost.
        /// </summary>
        public const string PrintMensagemCozinhaUriTemplate
                = "printMensagemCozinha?token={token}" +
                              "&droidVersion={droidVersion}" +
                              "&numeroMesa={numeroMesa}" +
                              "&mensagem={mensagem}" +
                              "&ideArea={ideArea}" +
                              "&ideFuncionario={ideFuncionario}";

        public const string ListAreasImpressaoUriTemplate
                = "listAreasImpressao?token={token}" +
                              "&droidVersion={droidVersion}";

        /// <summary>
        /// These four keys fill, in order, the numeroMesa, mensagem, ideArea and ideFuncionario
        /// placeholders of PrintMensagemCozinhaUriTemplate.
        /// </summary>
        public const string NumeroMesaParameter = "numeroMesa";
        public const string MensagemCozinhaParameter = "mensagem";
        public const string AreaParameter = "ideArea";
        public const string FuncionarioParameter = "ideFuncionario";
    }
}
