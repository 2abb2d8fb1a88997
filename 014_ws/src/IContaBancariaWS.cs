/*
 * Declares a WCF JSON GET, list, which takes token and droidVersion from the
 * ContaBancariaWsRequestConstant template and returns its result as a string.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using ConstantManager.Requests.Ws;

namespace ws
{
    [ServiceContract]
    public interface IContaBancariaWS
    {
        [OperationContract]
        [WebGet(UriTemplate = ContaBancariaWsRequestConstant.FunctionListUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string list(Guid token, string droidVersion);
    }
}
