/*
 * Declares WCF JSON GETs over the classificação mercadológica levels: classes, subclasses, groups
 * and families. Each level takes the numeric ids of the levels above it plus the ideClassMercad
 * Guid. There is also a product list keyed by that Guid and a lookup from four ids to one
 * classification. Every URI template comes from ClassificacaoMercadologicaWsRequestConstant, and
 * every result is a string.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using ConstantManager.Requests.Ws;

namespace ws
{
    [ServiceContract]
    public interface IClassificacaoMercadologicaWS
    {
        /// <summary>
        /// WCF binds URI template variables to parameters by name, so renaming a parameter here
        /// without changing the matching constant breaks the binding.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = ClassificacaoMercadologicaWsRequestConstant.ListClasseUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string listClasse(Guid token, string droidVersion);

        [OperationContract]
        [WebGet(UriTemplate = ClassificacaoMercadologicaWsRequestConstant.ListSubclasseUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string listSubclasse(Guid token, string droidVersion, int idClasse, Guid ideClassMercad);

        [OperationContract]
        [WebGet(UriTemplate = ClassificacaoMercadologicaWsRequestConstant.ListGrupoUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string listGrupo(Guid token, string droidVersion, int idClasse, int idSubclasse, Guid ideClassMercad);

        /// <summary>
        /// The deepest level takes all three numeric ids above it, plus the Guid.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = ClassificacaoMercadologicaWsRequestConstant.ListFamiliaUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string listFamilia(Guid token, string droidVersion, int idClasse, int idSubclasse, int idGrupo, Guid ideClassMercad);

        /// <summary>
        /// Products are selected by the Guid alone, with no numeric ids; combinado is passed to the
        /// service as a flag.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = ClassificacaoMercadologicaWsRequestConstant.ListProdutoUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string listProdutoByClassificacaoMercadologica(Guid token, string droidVersion, Guid ideClassMercad, bool combinado);

        /// <summary>
        /// This is the reverse lookup: four numeric ids go in, one classification comes out, and no
        /// Guid is among the parameters.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = ClassificacaoMercadologicaWsRequestConstant.GetClassMercadUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string getClassificacaoMercadologica(Guid token, string droidVersion, int idClasse, int idSubClasse, int idGrupo, int idFamilia);
    }
}
