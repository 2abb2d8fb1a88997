using ApiDroid.Requests;
using System.Text;

namespace ApiDroid.Providers.Parameters
{
    /// <summary>
    /// Builds the query parameters for importing an order into a table.
    /// </summary>
    public class TelriBexProviderParameter
    {
        /// <summary>
        /// The entity must be a TelriBexRequest; any other type makes the cast yield null and the
        /// first property read throws.
        /// </summary>
        public static void addImportaPedidoParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            TelriBexRequest request = entity as TelriBexRequest;

            Api.addUriParameter(requestUri, "numeroPedido", request.NumeroPedido);
            Api.addUriParameter(requestUri, "qtdePessoas", request.QtdePessoas.ToString());
            Api.addUriParameter(requestUri, "numeroMesaAssociada", request.NumeroMesaAssociada.ToString());
            Api.addUriParameter(requestUri, "ideFuncionario", request.IdeFuncionario.ToString());
        }
    }
}
