/*
 * Declares a WCF JSON GET, listAdicionaisByProduto, which binds token, droidVersion and codProduto
 * from the AdicionalWsRequestConstant URI template and returns a string.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using ConstantManager.Requests.Ws;

namespace ws
{
    [ServiceContract]
    public interface IAdicionalWS
    {
        [OperationContract]
        [WebGet(UriTemplate = AdicionalWsRequestConstant.ListAdicionaisByProdutoUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string listAdicionaisByProduto(Guid token, string droidVersion, string codProduto);
    }
}
