/*
 * Declares a single GET taking token, droidVersion, an order number, a head count, an associated
 * table number and a staff id; it returns a string sent as a JSON string literal.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using ConstantManager.Requests.Ws;

namespace ws
{
    [ServiceContract]
    public interface ITelriBexWS
    {
        [OperationContract]
        [WebGet(UriTemplate = TelriBexWsRequestConstant.ImportarPedidoUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string importarPedido(Guid token, string droidVersion, string numeroPedido, int qtdePessoas, int numeroMesaAssociada, Guid ideFuncionario);
    }
}
