/*
 * Declares the WCF REST contract for a sale's financial entries. Three GETs read one entry, list
 * the receipts of a movimento, or summarize an instalment payment. Two POSTs take a
 * MovimentoFinanceiroDroidInputModel. All five take token and droidVersion first and return a
 * string sent as a JSON string literal.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using ConstantManager.Requests.Ws;
using Entity.Models.Input.DroidInputModels;

namespace ws
{
    [ServiceContract]
    public interface IMovimentoFinanceiroWS
    {
        [OperationContract]
        [WebGet(UriTemplate = MovimentoFinanceiroWsRequestConstant.GetMovimentoFinanceiroByIdeUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string getMovimentoFinanceiroByIde(Guid token, string droidVersion, Guid movimentoFinanceiroIde);

        [OperationContract]
        [WebGet(UriTemplate = MovimentoFinanceiroWsRequestConstant.ListRecebimentosUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string listRecebimentos(Guid token, string droidVersion, Guid movimentoIde);

        /// <summary>
        /// Takes the same three ids and amount as listEntradasForRecebimento in IFormaPagamentoWS,
        /// but in another order (parcela before movimento here). Implementations and C# callers
        /// must therefore follow each signature rather than copy one from the other.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = MovimentoFinanceiroWsRequestConstant.ListResumoPagamentoParceladoUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string listResumoPagamentoParcelado(Guid token, string droidVersion, Guid formaPagamentoIde, Guid formaPagamentoParcelaIde, Guid movimentoIde, decimal valorRecebimento);

        /// <summary>
        /// Both POSTs here take the same input model type, so a single client payload shape serves
        /// both removal and desefetivaMovimentoFinanceiro.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = MovimentoFinanceiroWsRequestConstant.RemoveMovimentoFinanceiroUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string removeMovimentoFinanceiro(Guid token, string droidVersion, MovimentoFinanceiroDroidInputModel financeiroInputModel);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = MovimentoFinanceiroWsRequestConstant.DesefetivaMovimentoFinanceiroUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string desefetivaMovimentoFinanceiro(Guid token, string droidVersion, MovimentoFinanceiroDroidInputModel financeiroInputModel);
    }
}
