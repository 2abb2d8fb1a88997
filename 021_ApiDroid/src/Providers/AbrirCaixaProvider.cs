/*
 * Client calls for opening a cash register, by two routes. initializeTelaDroid and confimar target
 * FinanceiroCaixaWS.svc under Api.URL. The FromWeb pair starts from createDefaultUriPathWeb with
 * the financeiroCaixaMov base and posts the request object. Every method builds a fresh
 * StringBuilder URI and hands it to an inherited helper, so nothing is kept between calls.
 */
using System.Text;
using System;
using System.Net.Http;
using ApiDroid.Requests;
using EntityDroid;
using ApiDroid.Responses;

namespace ApiDroid.Providers
{
public class AbrirCaixaProvider : Api
{
    public const string pathBaseForWeb = "financeiroCaixaMov";

    public AbrirCaixaProvider() { }
    public AbrirCaixaProvider(Guid publicToken) : base(publicToken) { }

    public AbrirCaixaInitializeTelaReponseDroid initializeTelaDroid(Guid User__Ide)
    {
        var uri = new StringBuilder(Api.URL + "/FinanceiroCaixaWS.svc/initializeTelaAberturaCaixa");
        addCommonUriParameter(uri);
        addUriParameter(uri, "User__Ide", User__Ide.ToString());
        return this.request<AbrirCaixaInitializeTelaReponseDroid>(uri);
    }

    public BaseResponseDroid confimar(AbrirCaixaRequest request)
    {
        // Unlike initializeTelaDroid, no common or User__Ide query parameters are appended here,
        // so all data travels in the posted request.
        StringBuilder uri = new StringBuilder(Api.URL + "/FinanceiroCaixaWS.svc/abrirCaixa");
        return requestPost<BaseResponseDroid, AbrirCaixaRequest>(uri, request);
    }

    public AbrirCaixaInitializeTelaReponseDroid abrirCaixaInitializeTelaFromWeb(AbrirCaixaRequest request)
    {
        StringBuilder uri = createDefaultUriPathWeb(pathBaseForWeb);
        addUriPath(uri, "abrirCaixainitializeTelaForDroid");
        return requestPost<AbrirCaixaInitializeTelaReponseDroid, AbrirCaixaRequest>(uri, request);
    }

    public BaseResponseDroid abrirCaixaConfirmarFromWeb(AbrirCaixaRequest request)
    {
        StringBuilder uri = createDefaultUriPathWeb(pathBaseForWeb);
        addUriPath(uri, "abrirCaixaConfirmarForDroid");
        return requestPost<BaseResponseDroid, AbrirCaixaRequest>(uri, request);
    }
}
}
