/*
 * Declares three WCF JSON POSTs for stock counting. Each takes its whole input as the request body
 * and returns a string, and none has a token or droidVersion parameter. URI templates come from
 * ContagemEstoqueWsRequestConstant.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using ConstantManager.Requests.Ws;
using Entity.Models.Input.GalnoViaInputModels;

namespace ws
{
    [ServiceContract]
    public interface IContagemEstoqueWS
    {
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = ContagemEstoqueWsRequestConstant.AddItemContagemForMobileUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string addItemContagemForMobile(ContagemEstoqueForAddItemForMobileInputModel inputModel);

        /// <summary>
        /// The save takes its own model type, separate from the one used to add a single item.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = ContagemEstoqueWsRequestConstant.SaveContagemForMobileUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string saveForMobile(ContagemEstoqueForSaveForMobileInputModel inputModel);

        /// <summary>
        /// The body here is a JSON array, which WCF deserialises into the list of items.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = ContagemEstoqueWsRequestConstant.FunctionAjustePrecoContagemForMobileUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string ajustePrecoContagemForMobile(List<ContagemEstoqueForAddItemInputModel> itens);
    }
}
