/*
 * Declares a WCF JSON GET, listCombinadosByProduto, which takes token, droidVersion, a Guid ide
 * and a combinado flag from the CombinadoWsRequestConstant template and returns a string.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using ConstantManager.Requests.Ws;

namespace ws
{
    [ServiceContract]
    public interface ICombinadoWS
    {
        [OperationContract]
        [WebGet(UriTemplate = CombinadoWsRequestConstant.ListCombinadosByProdutoTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string listCombinadosByProduto(Guid token, string droidVersion, Guid ide, bool combinado);
    }
}
