/*
 * Sends a kitchen message to print and lists print areas. The legacy methods use ImpressaoWS.svc
 * with request-type parameters built from an AreaImpressaoRequest, and the listing also has a web
 * route under the areaImpressao base path.
 */
using ApiDroid.Requests;
using ApiDroid.Responses;
using System;
using System.Text;

namespace ApiDroid.Providers
{
public class AreaImpressaoProvider : Api
{
    public const string pathBaseForWeb = "areaImpressao";

    public AreaImpressaoProvider() { }
    public AreaImpressaoProvider(Guid publicToken) : base(publicToken) { }

    public AreaImpressaoResponseDroid printMensagemCozinha(AreaImpressaoRequest obj)
    {
        var uri = new StringBuilder(Api.URL + "/ImpressaoWS.svc/printMensagemCozinha");
        addRequestParameters(uri, RequestType.PrintMessagemCozinha, obj);
        return this.request<AreaImpressaoResponseDroid>(uri);
    }

    public AreaImpressaoResponseDroid listAreasImpressao(AreaImpressaoRequest obj)
    {
        var uri = new StringBuilder(Api.URL + "/ImpressaoWS.svc/listAreasImpressao");
        addRequestParameters(uri, RequestType.ListAreasImpressao, obj);
        return this.request<AreaImpressaoResponseDroid>(uri);
    }

    public AreaImpressaoResponseDroid listAreasImpressaoForWeb()
    {
        var uri = createDefaultUriPathWeb(pathBaseForWeb);
        addUriPath(uri, "listAreasImpressaoForDroid");
        // Unlike listAreasImpressao, this takes no AreaImpressaoRequest and calls request instead
        // of requestPost, so no caller data is sent with it.
        return request<AreaImpressaoResponseDroid>(uri);
    }
}
}
