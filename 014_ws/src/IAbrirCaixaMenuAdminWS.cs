/*
 * Declares a WCF JSON GET, verificarCaixaAberto, bound to a URI template from
 * AbrirCaixaMenuAdminWsRequestConstant. It takes token, droidVersion and User__Ide and returns a
 * string.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using ConstantManager.Requests.Ws;

namespace ws
{
    [ServiceContract]
    public interface IAbrirCaixaMenuAdminWS
    {
        [OperationContract]
        [WebGet(UriTemplate = AbrirCaixaMenuAdminWsRequestConstant.FunctionVerificarCaixaAbertoUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string verificarCaixaAberto(Guid token, string droidVersion, Guid User__Ide);
    }
}
