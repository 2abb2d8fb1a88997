/*
 * Turns a ClienteRequest into the query parameters of ListClienteByNome, ChangeClienteMovimento,
 * GetCliente and AtrelaClienteComanda. Each method casts the entity with as, so any other request
 * class gives null and the first property read throws.
 */
using ApiDroid.Requests;
using System.Text;

namespace ApiDroid.Providers.Parameters
{
    public class ClienteProviderParameter
    {
        public static void addListClienteByNomeParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            ClienteRequest request = entity as ClienteRequest;
            Api.addUriParameter(requestUri, "nome", request.Nome.ToString());
        }

        public static void addChangeClienteMovimentoParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            ClienteRequest request = entity as ClienteRequest;
            // clienteCodigo is passed first and ideMovimento second.
            // addAtrelaClienteComandaParameters reuses the same clienteCodigo key.
            Api.addUriParameter(requestUri, "clienteCodigo", request.ClienteCodigo.ToString());
            Api.addUriParameter(requestUri, "ideMovimento", request.IdeMovimento.ToString());
        }

        public static void addGetClienteParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            ClienteRequest request = entity as ClienteRequest;
            // Only the client's Ide is sent, under the bare key ide.
            Api.addUriParameter(requestUri, "ide", request.Ide.ToString());
        }

        public static void addAtrelaClienteComandaParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            ClienteRequest request = entity as ClienteRequest;

            // With ClienteCodigo 15, NumeroMesa 7 and IdeVendedor 3, the three calls pass
            // clienteCodigo 15, numeroMesa 7 and ideVendedor 3, in that order.
            Api.addUriParameter(requestUri, "clienteCodigo", request.ClienteCodigo.ToString());
            Api.addUriParameter(requestUri, "numeroMesa", request.NumeroMesa.ToString());
            Api.addUriParameter(requestUri, "ideVendedor", request.IdeVendedor.ToString());
        }
    }
}
