/*
 * Lists active card administrators by one of two routes. listAtivos adds the request's fields as
 * parameters under RequestType.ListAdministradoraCartao on AdministradoraCartaoWS.svc.
 * listAtivosForWeb posts the request object to the listAtivosForDroid segment beneath the
 * administradoraCartao base path. Both return AdministradoraCartaoResponseDroid, so callers can
 * switch routes without changing how they handle the result.
 */
using System.Text;
using System;
using System.Net.Http;
using ApiDroid.Requests;
using EntityDroid;
using ApiDroid.Responses;

namespace ApiDroid.Providers
{
public class AdministradoraCartaoProvider : Api
{
    public const string pathBaseForWeb = "administradoraCartao";

    public AdministradoraCartaoProvider() { }
    public AdministradoraCartaoProvider(Guid publicToken) : base(publicToken) { }

    public AdministradoraCartaoResponseDroid listAtivos(AdministradoraCartaoRequest request)
    {
        var uri = new StringBuilder(Api.URL + "/AdministradoraCartaoWS.svc/listAtivos");
        addRequestParameters(uri, RequestType.ListAdministradoraCartao, request);
        return this.request<AdministradoraCartaoResponseDroid>(uri);
    }

    public AdministradoraCartaoResponseDroid listAtivosForWeb(AdministradoraCartaoRequest request)
    {
        StringBuilder uri = createDefaultUriPathWeb(pathBaseForWeb);
        addUriPath(uri, "listAtivosForDroid");
        return requestPost<AdministradoraCartaoResponseDroid, AdministradoraCartaoRequest>(uri, request);
    }
}
}
