/*
 * Declares the WCF operations on the cash register. Two JSON GETs, initializeTelaAberturaCaixa and
 * initializeTelaFechamentoCaixa, take token, droidVersion and User__Ide from the URI. Two POSTs,
 * abrirCaixaPost and fecharCaixaPost, each carry a single input model as the JSON body. All four
 * return strings, and their templates come from FinanceiroCaixaWsRequestConstant.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using ConstantManager.Requests.Ws;
using Entity.Models.Input.DroidInputModels;

namespace ws
{
    [ServiceContract]
    public interface IFinanceiroCaixaWS
    {
        [OperationContract]
        [WebGet(UriTemplate = FinanceiroCaixaWsRequestConstant.InitializeTelaAberturaCaixaUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string initializeTelaAberturaCaixa(Guid token, string droidVersion, Guid User__Ide);

        [OperationContract]
        [WebGet(UriTemplate = FinanceiroCaixaWsRequestConstant.InitializeTelaFechamentoCaixaUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string initializeTelaFechamentoCaixa(Guid token, string droidVersion, Guid User__Ide);

        /// <summary>
        /// Unlike the GETs, the POSTs take no token or droidVersion parameter; their one parameter
        /// is read from the body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = FinanceiroCaixaWsRequestConstant.FunctionAbrirCaixa, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string abrirCaixaPost(AbrirCaixaDroidInputModel parameter);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = FinanceiroCaixaWsRequestConstant.FunctionFecharCaixa, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string fecharCaixaPost(FecharCaixaDroidInputModel parameter);
    }
}
