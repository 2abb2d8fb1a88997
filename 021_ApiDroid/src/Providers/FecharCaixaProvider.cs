/*
 * Drives the cash-closing screen through two kinds of routes. Under the FinanceiroCaixaWS.svc
 * service, initializeTelaDroid loads screen data for a user id and confirmar posts the closing
 * request. Under the financeiroCaixaMov web base, the ForDroid paths pass the whole
 * FecharCaixaRequest to requestPost. Loading the screen and closing are separate calls.
 */
using ApiDroid.Requests;
using ApiDroid.Responses;
using System;
using System.Text;

namespace ApiDroid.Providers
{
    public class FecharCaixaProvider : Api
    {
        public const string pathBaseForWeb = "financeiroCaixaMov";
        public FecharCaixaProvider() : base()
        {

        }
        public FecharCaixaProvider(Guid publicToken) : base(publicToken)
        {

        }

        public FecharCaixaInitializeTelaResponseDroid initializeTelaDroid(Guid User__Ide)
        {
            StringBuilder uri = new StringBuilder(URL + "/FinanceiroCaixaWS.svc/initializeTelaFechamentoCaixa");
            // Common URI parameters are added before the user id, so both end up on the same URL.
            addCommonUriParameter(uri);
            // Guid.ToString() gives the 36-character hyphenated form of the id.
            addUriParameter(uri, "User__Ide", User__Ide.ToString());
            return request<FecharCaixaInitializeTelaResponseDroid>(uri);
        }

        public BaseResponseDroid confirmar(FecharCaixaRequest request)
        {
            StringBuilder uri = new StringBuilder(URL + "/FinanceiroCaixaWS.svc/fecharCaixa");
            // No addCommonUriParameter call is made here, so the URL holds only the service path
            // when it reaches requestPost.
            return requestPost<BaseResponseDroid, FecharCaixaRequest>(uri, request);
        }

        public FecharCaixaInitializeTelaResponseDroid initializeTelaDroidFromWeb(FecharCaixaRequest request)
        {
            StringBuilder uriPath = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(uriPath, "initializeTelaForDroid");
            return requestPost<FecharCaixaInitializeTelaResponseDroid, FecharCaixaRequest>(uriPath, request);
        }

        public BaseResponseDroid fecharCaixaDroidFromWeb(FecharCaixaRequest request)
        {
            StringBuilder uriPath = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(uriPath, "fecharCaixaForDroid");
            return requestPost<BaseResponseDroid, FecharCaixaRequest>(uriPath, request);
        }
    }
}
