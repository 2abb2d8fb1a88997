/*
 * Browses the product classification levels for the client: class, subclass, group, family, the
 * products under a classification, and a single classification lookup. Each operation exists
 * twice. One builds a ClassificacaoMercadologicaWS.svc URI and encodes the request through
 * addRequestParameters with its own RequestType. The other posts the request object to a segment
 * under the classificacaoMercadologica web path. Every method shares one request type and one
 * response type, so the level returned depends only on the endpoint and request type chosen.
 */
using ApiDroid.Requests;
using ApiDroid.Responses;
using System;
using System.Text;

namespace ApiDroid.Providers
{
public class ClassificacaoMercadologicaProvider : Api
{
    public const string pathBaseForWeb = "classificacaoMercadologica";

    public ClassificacaoMercadologicaProvider() { }
    public ClassificacaoMercadologicaProvider(Guid publicToken) : base(publicToken) { }

    /// <summary>
    /// This parameterless overload starts from UrlForWeb and appends this class's pathBaseForWeb,
    /// so the web methods below call it with no argument. The other providers instead pass their
    /// base path to the inherited createDefaultUriPathWeb. A new builder is returned on each call,
    /// so appending a segment never affects another request.
    /// </summary>
    private StringBuilder createDefaultUriPathWeb()
    {
        StringBuilder uri = new StringBuilder(UrlForWeb);
        addUriPath(uri, pathBaseForWeb);
        return uri;
    }

    public ClassificacaoMercadologicaResponseDroid listClasse(ClassificacaoMercadologicaRequest obj)
    {
        var uri = new StringBuilder(Api.URL + "/ClassificacaoMercadologicaWS.svc/listClasse");
        // Each legacy method pairs one service path with one RequestType constant, for example
        // listClasse with LIST_CLASSE and listSubclasse with LIST_SUBCLASSE. Change both together
        // when copying or editing a method.
        addRequestParameters(uri, RequestType.LIST_CLASSE, obj);
        return this.request<ClassificacaoMercadologicaResponseDroid>(uri);
    }

    public ClassificacaoMercadologicaResponseDroid listSubclasse(ClassificacaoMercadologicaRequest obj)
    {
        var uri = new StringBuilder(Api.URL + "/ClassificacaoMercadologicaWS.svc/listSubclasse");
        addRequestParameters(uri, RequestType.LIST_SUBCLASSE, obj);
        return this.request<ClassificacaoMercadologicaResponseDroid>(uri);
    }

    public ClassificacaoMercadologicaResponseDroid listGrupo(ClassificacaoMercadologicaRequest obj)
    {
        var uri = new StringBuilder(Api.URL + "/ClassificacaoMercadologicaWS.svc/listGrupo");
        addRequestParameters(uri, RequestType.LIST_GRUPO, obj);
        return this.request<ClassificacaoMercadologicaResponseDroid>(uri);
    }

    public ClassificacaoMercadologicaResponseDroid listFamilia(ClassificacaoMercadologicaRequest obj)
    {
        var uri = new StringBuilder(Api.URL + "/ClassificacaoMercadologicaWS.svc/listFamilia");
        addRequestParameters(uri, RequestType.LIST_FAMILIA, obj);
        return this.request<ClassificacaoMercadologicaResponseDroid>(uri);
    }

    public ClassificacaoMercadologicaResponseDroid listProduto(ClassificacaoMercadologicaRequest obj)
    {
        // The service operation is named listProdutoByClassificacaoMercadologica, longer than the
        // method name, while the request type stays LIST_PRODUTO.
        var uri = new StringBuilder(Api.URL + "/ClassificacaoMercadologicaWS.svc/listProdutoByClassificacaoMercadologica");
        addRequestParameters(uri, RequestType.LIST_PRODUTO, obj);
        return this.request<ClassificacaoMercadologicaResponseDroid>(uri);
    }

    public ClassificacaoMercadologicaResponseDroid getClassificacaoMercadologica(ClassificacaoMercadologicaRequest obj)
    {
        var uri = new StringBuilder(Api.URL + "/ClassificacaoMercadologicaWS.svc/getClassificacaoMercadologica");
        // The request type for a single lookup is GET_CLASS_MERCAD, not a LIST_ constant like its
        // neighbours.
        addRequestParameters(uri, RequestType.GET_CLASS_MERCAD, obj);
        return this.request<ClassificacaoMercadologicaResponseDroid>(uri);
    }

    public ClassificacaoMercadologicaResponseDroid listClasseForWeb(ClassificacaoMercadologicaRequest obj)
    {
        var uri = createDefaultUriPathWeb();
        // The web segments use plural names for classes and subclasses (listClassesForDroid,
        // listSubclassesForDroid) but singular names for group and family, and each one has to
        // match the server's path exactly.
        addUriPath(uri, "listClassesForDroid");
        return requestPost<ClassificacaoMercadologicaResponseDroid, ClassificacaoMercadologicaRequest>(uri, obj);
    }

    public ClassificacaoMercadologicaResponseDroid listSubclasseForWeb(ClassificacaoMercadologicaRequest obj)
    {
        var uri = createDefaultUriPathWeb();
        addUriPath(uri, "listSubclassesForDroid");
        return requestPost<ClassificacaoMercadologicaResponseDroid, ClassificacaoMercadologicaRequest>(uri, obj);
    }

    public ClassificacaoMercadologicaResponseDroid listGrupoForWeb(ClassificacaoMercadologicaRequest obj)
    {
        var uri = createDefaultUriPathWeb();
        addUriPath(uri, "listGrupoForDroid");
        return requestPost<ClassificacaoMercadologicaResponseDroid, ClassificacaoMercadologicaRequest>(uri, obj);
    }

    public ClassificacaoMercadologicaResponseDroid listFamiliaForWeb(ClassificacaoMercadologicaRequest obj)
    {
        var uri = createDefaultUriPathWeb();
        addUriPath(uri, "listFamiliaForDroid");
        return requestPost<ClassificacaoMercadologicaResponseDroid, ClassificacaoMercadologicaRequest>(uri, obj);
    }

    public ClassificacaoMercadologicaResponseDroid getClassificacaoMercadologicaForWeb(ClassificacaoMercadologicaRequest obj)
    {
        var uri = createDefaultUriPathWeb();
        // The web segment for a single lookup is the short getForDroid, appended after the
        // classificacaoMercadologica base.
        addUriPath(uri, "getForDroid");
        return requestPost<ClassificacaoMercadologicaResponseDroid, ClassificacaoMercadologicaRequest>(uri, obj);
    }

    public ClassificacaoMercadologicaResponseDroid listProdutoForWeb(ClassificacaoMercadologicaRequest obj)
    {
        var uri = createDefaultUriPathWeb();
        addUriPath(uri, "listProdutoForDroid");
        return requestPost<ClassificacaoMercadologicaResponseDroid, ClassificacaoMercadologicaRequest>(uri, obj);
    }
}
}
