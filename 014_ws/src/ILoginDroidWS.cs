/*
 * Declares the WCF REST login contract: a login that carries token and droidVersion, a server
 * check with no arguments, and a mobile login taking only ide and senha. The first two return
 * strings sent as JSON string literals. startLoginMobile returns a SessionMobileViewModel that is
 * serialized as a JSON object.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using ApiWs.ViewModel;
using ConstantManager.Requests.Ws;

namespace ws
{
    [ServiceContract]
    public interface ILoginDroidWS
    {
        [OperationContract]
        [WebGet(UriTemplate = LoginWsRequestConstant.StartLoginUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string startLogin(Guid token, string droidVersion, string ide, string senha);

        [OperationContract]
        [WebGet(UriTemplate = LoginWsRequestConstant.CheckServidorUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string checkServidor();

        [OperationContract]
        [WebGet(UriTemplate = LoginWsRequestConstant.StartLoginMobile, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        SessionMobileViewModel startLoginMobile(string ide, string senha);
    }
}
