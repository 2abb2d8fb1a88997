/*
 * Declares a WCF JSON GET, listParcelas, which binds token, droidVersion, two Guids and a decimal
 * valorRecebimento from the FormaPagamentoParcelaWsRequestConstant template and returns a string.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using ConstantManager.Requests.Ws;

namespace ws
{
    [ServiceContract]
    public interface IFormaPagamentoParcelaWS
    {
        [OperationContract]
        [WebGet(UriTemplate = FormaPagamentoParcelaWsRequestConstant.ListParcelasUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string listParcelas(Guid token, string droidVersion, Guid formaPagamentoIde, Guid movimentoIde, decimal valorRecebimento);
    }
}
