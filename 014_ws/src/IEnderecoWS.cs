/*
 * Declares a WCF JSON GET, getEndereco, which binds token, droidVersion and a cep string from the
 * EnderecoWsRequestConstant template and returns a string.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using ConstantManager.Requests.Ws;

namespace ws
{
    [ServiceContract]
    public interface IEnderecoWS
    {
        [OperationContract]
        [WebGet(UriTemplate = EnderecoWsRequestConstant.getEnderecoUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string getEndereco(Guid token, string droidVersion, string cep);
    }
}
