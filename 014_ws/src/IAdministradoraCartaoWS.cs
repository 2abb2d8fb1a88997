/*
 * Declares a WCF JSON GET, listAtivos, which binds token, droidVersion and the isPix flag from the
 * AdministradoraCartaoWsRequestConstant template and returns a string.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using ConstantManager.Requests.Ws;

namespace ws
{
    [ServiceContract]
    public interface IAdministradoraCartaoWS
    {
        [OperationContract]
        [WebGet(UriTemplate = AdministradoraCartaoWsRequestConstant.ListAtivosUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string listAtivos(Guid token, string droidVersion, bool isPix);
    }
}
