/*
 * Asks the server whether a cash register is open. The legacy route appends the common parameters
 * and User__Ide to AbrirCaixaMenuAdminWS.svc. The web route posts a CaixaAbertoMenuAdminRequest to
 * verificarCaixaAbertoForDroid under financeiroCaixaMov, the same base path AbrirCaixaProvider
 * uses.
 */
using System.Text;
using System;
using System.Net.Http;
using ApiDroid.Requests;
using EntityDroid;
using ApiDroid.Responses;

namespace ApiDroid.Providers
{
public class CaixaAbertoMenuAdminProvider : Api
{
    public const string pathBaseForWeb = "financeiroCaixaMov";

    public CaixaAbertoMenuAdminProvider() { }
    public CaixaAbertoMenuAdminProvider(Guid publicToken) : base(publicToken) { }

    public CaixaAbertoMenuAdminResponseDroid verificarCaixaAberto(Guid User__Ide)
    {
        var uri = new StringBuilder(Api.URL + "/AbrirCaixaMenuAdminWS.svc/verificarCaixaAberto");
        addCommonUriParameter(uri);
        addUriParameter(uri, "User__Ide", User__Ide.ToString());
        return this.request<CaixaAbertoMenuAdminResponseDroid>(uri);
    }

    public CaixaAbertoMenuAdminResponseDroid verificarCaixaAbertoFromWeb(CaixaAbertoMenuAdminRequest request)
    {
        StringBuilder uri = createDefaultUriPathWeb(pathBaseForWeb);
        addUriPath(uri, "verificarCaixaAbertoForDroid");
        return requestPost<CaixaAbertoMenuAdminResponseDroid, CaixaAbertoMenuAdminRequest>(uri, request);
    }
}
}
