using ApiDroid.Requests;
using ApiDroid.Responses;
using System;
using System.Text;

namespace ApiDroid.Providers
{
    /// <summary>
    /// Client for the customer services, reached two ways: legacy ClienteWS.svc routes that carry
    /// the request in the query string, and web routes under pathBaseForWeb that POST it as a body.
    /// </summary>
    public class ClienteProvider : Api
    {
        /// <summary>
        /// Route segment passed to createDefaultUriPathWeb for the web methods. Changing it moves
        /// every web call in this class.
        /// </summary>
        public const string pathBaseForWeb = "pessoa";

        public ClienteProvider() : base()
        {

        }
        public ClienteProvider(Guid publicToken) : base(publicToken)
        {

        }

        /// <summary>
        /// Este metodo ira listar os clientes com o nome passado como parametro como busca
        /// </summary> 
        /// <param name="obj">Deve conter a propriedade Cliente com o conteudo correto</param>
        /// <returns>Retorna uma listagem de clientes com as datas de movimento</returns>
        public ClienteResponseDroid listCliente(ClienteRequest obj)
        {
            StringBuilder uri = new StringBuilder(URL + "/ClienteWS.svc/listCliente");

            // The request is flattened into query parameters according to the RequestType, so the
            // type must match this route.
            addRequestParameters(uri, RequestType.ListClienteByNome, obj);

            return request<ClienteResponseDroid>(uri);
        }

        public ClienteResponseDroid changeClienteMovimento(ClienteRequest obj)
        {
            StringBuilder uri = new StringBuilder(URL + "/ClienteWS.svc/changeClienteMovimento");

            addRequestParameters(uri, RequestType.ChangeClienteMovimento, obj);

            return request<ClienteResponseDroid>(uri);
        }

        /// <summary>
        /// Este metodo ira listar os clientes com o nome passado como parametro como busca
        /// </summary> 
        /// <param name="request">Deve conter a propriedade Cliente com o conteudo correto</param>
        /// <returns>Retorna uma listagem de clientes com as datas de movimento</returns>
        public ClienteResponseDroid listClienteForWeb(ClienteRequest request)
        {
            StringBuilder uriPath = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(uriPath, "listClienteForDroid");

            // Unlike listCliente, the whole request travels in a POST body, so no RequestType is
            // chosen here.
            return requestPost<ClienteResponseDroid, ClienteRequest>(uriPath, request);
        }

        public ClienteResponseDroid cadastrarCliente(ClienteRequest obj)
        {
            StringBuilder uri = new StringBuilder(URL + "/ClienteWS.svc/cadastrarCliente");
            // Only the common parameters go on the URI. The customer being registered is sent in
            // the POST body.
            addCommonUriParameter(uri);

            return requestPost<ClienteResponseDroid, ClienteRequest>(uri, obj);
        }

        public ClienteResponseDroid getCliente(ClienteRequest obj)
        {
            StringBuilder uri = new StringBuilder(URL + "/ClienteWS.svc/getCliente");

            addRequestParameters(uri, RequestType.GetCliente, obj);

            return request<ClienteResponseDroid>(uri);
        }

        public ClienteResponseDroid atrelaClienteComanda(ClienteRequest obj)
        {
            StringBuilder uri = new StringBuilder(URL + "/ClienteWS.svc/atrelaClienteComanda");

            // Both the customer and the tab to link are read from the request by the
            // AtrelaClienteComanda parameter mapping.
            addRequestParameters(uri, RequestType.AtrelaClienteComanda, obj);

            return request<ClienteResponseDroid>(uri);
        }
    }
}
