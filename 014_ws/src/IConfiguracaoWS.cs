/*
 * Declares a WCF JSON GET that takes only a filial number, with no token or droidVersion, and
 * returns a ContagemEstoqueConfigForMobileViewModel that WCF serialises itself.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using ApiWs.ViewModel;
using ConstantManager.Requests.Ws;

namespace ws
{
    [ServiceContract]
    public interface IConfiguracaoWS
    {
        [OperationContract]
        [WebGet(UriTemplate = ConfiguracaoWsRequestConstant.FunctionGetContagemEstoqueConfig, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        ContagemEstoqueConfigForMobileViewModel getContagemEstoqueConfig(int filial);
    }
}
