/*
 * Fetches the add-ons of a product by one of two routes. One encodes the request into
 * AdicionalWS.svc parameters under LIST_ADICIONAIS_BY_PRODUTO. The other posts the same request
 * object to listAdicionaisByProdutoForDroid under the adicional web path. Both routes return the
 * same response type.
 */
using System.Text;
using System;
using System.Net.Http;
using ApiDroid.Requests;
using EntityDroid;
using ApiDroid.Responses;

namespace ApiDroid.Providers
{
public class AdicionalProvider : Api
{
    public const string pathBaseForWeb = "adicional";

    public AdicionalProvider() { }
    public AdicionalProvider(Guid publictoken) : base(publictoken) { }

    public AdicionalResponseDroid listAdicionaisByProduto(AdicionalRequest obj)
    {
        var uri = new StringBuilder(Api.URL + "/AdicionalWS.svc/listAdicionaisByProduto");
        addRequestParameters(uri, RequestType.LIST_ADICIONAIS_BY_PRODUTO, obj);
        return this.request<AdicionalResponseDroid>(uri);
    }

    public AdicionalResponseDroid listAdicionaisByProdutoFromWeb(AdicionalRequest request)
    {
        StringBuilder uri = createDefaultUriPathWeb(pathBaseForWeb);
        addUriPath(uri, "listAdicionaisByProdutoForDroid");
        return requestPost<AdicionalResponseDroid, AdicionalRequest>(uri, request);
    }
}
}
