/*
 * Declares a single JSON POST with no token argument; it takes a price-table search model as its
 * body and returns the search result serialized as a JSON object.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using ApiWs.InputModel;
using ApiWs.ViewModel;
using ConstantManager.Requests.Ws;

namespace ws
{
    [ServiceContract]
    public interface ITabelaPrecoWS
    {
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = TabelaPrecoWsRequestConstant.FunctionListTabelaPreco, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        TabelaPrecoWebSearchViewModel listTabelaPreco(TabelaPrecoWebSearchInputModel inputModel);
    }
}
