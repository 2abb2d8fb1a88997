/*
 * Declares the WCF REST contract for staff: a waiter list, four operations keyed by one
 * funcionarioIde, and a JSON POST search. The first five take token and droidVersion and return a
 * string sent as a JSON string literal. listForMobile instead takes one input model as its body
 * and returns a view model that WCF serializes directly as a JSON object.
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
    public interface IFuncionarioWS
    {
        [OperationContract]
        [WebGet(UriTemplate = FuncionarioWsRequestConstant.ListGarcomUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string listGarcom(Guid token, string droidVersion, string macAddress, string hostName);

        /// <summary>
        /// Non-string arguments such as Guid can only be bound as query-string variables of a
        /// template, where WCF converts them from text; a malformed Guid fails before the method
        /// runs.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = FuncionarioWsRequestConstant.FunctionCheckPermissaoToCancelFinanceiroUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string checkPermissaoToCancelFinanceiro(Guid token, string droidVersion, Guid funcionarioIde);

        [OperationContract]
        [WebGet(UriTemplate = FuncionarioWsRequestConstant.FunctionVerificaCaixaIsAbertoUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string verificaCaixaIsAberto(Guid token, string droidVersion, Guid funcionarioIde);

        [OperationContract]
        [WebGet(UriTemplate = FuncionarioWsRequestConstant.FunctionPermiteAcessarMenuAdministrativoUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string permiteAcessarMenuAdministrativo(Guid token, string droidVersion, Guid funcionarioIde);

        [OperationContract]
        [WebGet(UriTemplate = FuncionarioWsRequestConstant.FunctionPermiteReceberVendasUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string permiteReceberVendas(Guid token, string droidVersion, Guid funcionarioIde);

        /// <summary>
        /// Unlike every other operation in this contract it has no token or droidVersion argument,
        /// and its whole request is the single JSON body object.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = FuncionarioWsRequestConstant.FunctionSearchMobileFuncionario, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        FuncionarioWebSearchViewModel listForMobile(FuncionarioWebSearchInputModel inputModel);
    }
}
