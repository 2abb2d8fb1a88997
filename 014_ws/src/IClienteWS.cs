/*
 * Declares the WCF JSON operations on customers. GETs search by name, fetch by Guid, switch the
 * customer of a movement and attach a customer to a table's comanda; a POST registers a new
 * customer. URI templates come from ClienteWsRequestConstant, and all results are strings.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using ConstantManager.Requests.Ws;
using Entity.Models.Input.DroidInputModels;

namespace ws
{
    [ServiceContract]
    public interface IClienteWS
    {
        [OperationContract]
        [WebGet(UriTemplate = ClienteWsRequestConstant.ListClienteNomeUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string listCliente(Guid token, string droidVersion, string nome);

        [OperationContract]
        [WebGet(UriTemplate = ClienteWsRequestConstant.ChangeClienteMovimentoUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string changeClienteMovimento(Guid token, string droidVersion, long clienteCodigo, Guid ideMovimento);

        /// <summary>
        /// With the default bare body style only one parameter may come from the request body. The
        /// input model is that parameter, so token and droidVersion have to appear in the URI
        /// template.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = ClienteWsRequestConstant.CadastrarClienteUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string cadastrarCliente(Guid token, string droidVersion, ClienteDroidInputModel clienteInputModel);

        [OperationContract]
        [WebGet(UriTemplate = ClienteWsRequestConstant.GetClienteUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string getCliente(Guid token, string droidVersion, Guid ide);

        /// <summary>
        /// The customer is addressed by its numeric codigo here, but by Guid in getCliente.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = ClienteWsRequestConstant.AtrelaClienteComandaUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string atrelaClienteComanda(Guid token, string droidVersion, long clienteCodigo, int numeroMesa, Guid ideVendedor);
    }
}
