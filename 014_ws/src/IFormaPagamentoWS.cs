/*
 * Declares the WCF REST contract for payment methods: one JSON POST that records a receipt model
 * and three GETs that take ids and an amount. Every operation takes token and droidVersion first
 * and returns a string. WCF sends that string as a JSON string literal, so any structured content
 * inside it arrives escaped and the client must parse it a second time.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using ConstantManager.Requests.Ws;
using Entity.Models.Input.DroidInputModels;

namespace ws
{
    [ServiceContract]
    public interface IFormaPagamentoWS
    {
        /// <summary>
        /// As a POST, any argument the UriTemplate does not name, here at least parameter, is read
        /// from the JSON request body instead of the URI.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = FormaPagamentoWsRequestConstant.AddFinanceiroMovimentoUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string addFinanceiro(Guid token, string droidVersion, RecebimentoDroidInputModel parameter);

        [OperationContract]
        [WebGet(UriTemplate = FormaPagamentoWsRequestConstant.ListWithValoresByRecebimentoUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string listWithValoresByRecebimento(Guid token, string droidVersion, decimal valorRecebimento, int modeloDroid);

        [OperationContract]
        [WebGet(UriTemplate = FormaPagamentoWsRequestConstant.ListEntradasForRecebimentoUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string listEntradasForRecebimento(Guid token, string droidVersion, Guid formaPagamentoIde, Guid movimentoIde, Guid formaPagamentoParcelaIde, decimal valorRecebimento);

        [OperationContract]
        [WebGet(UriTemplate = FormaPagamentoWsRequestConstant.ValidPagamentoUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string validPagamento(Guid token, string droidVersion, Guid formaPagamentoIde, Guid movimentoIde, decimal valorRecebimento);
    }
}
