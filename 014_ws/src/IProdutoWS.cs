/*
 * Declares the WCF REST product contract. A GET searches by nome, carries token and droidVersion,
 * and returns a string sent as a JSON string literal. Two JSON POSTs for mobile sync take the same
 * settings model and return typed results that WCF serializes directly as JSON. Because
 * countSyncForMobile and syncProdutosForMobile share their input type, one settings object serves
 * both calls.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using ApiWs.InputModel;
using ApiWs.ViewModel;
using ConstantManager.Requests.Ws;

namespace ws
{
    [ServiceContract]
    public interface IProdutoWS
    {
        [OperationContract]
        [WebGet(UriTemplate = ProdutoWsRequestConstant.ListProdutoUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string listProduto(Guid token, string droidVersion, string nome);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = ProdutoWsRequestConstant.CountSyncForMobileUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        ProdutoSyncForMobileCountViewModel countSyncForMobile(ProdutoSettingSyncForMobileInputModel inputModel);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = ProdutoWsRequestConstant.SyncProdutosForMobileUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        List<ProdutoSyncForMobileViewModel> syncProdutosForMobile(ProdutoSettingSyncForMobileInputModel inputModel);
    }
}
