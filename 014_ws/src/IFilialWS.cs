/*
 * Declares a WCF JSON GET, get, which takes only token and droidVersion from the
 * FilialWsRequestConstant template and returns a string.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using ConstantManager.Requests.Ws;

namespace ws
{
    [ServiceContract]
    public interface IFilialWS
    {
        [OperationContract]
        [WebGet(UriTemplate = FilialWsRequestConstant.FunctionGetUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string get(Guid token, string droidVersion);
    }
}
