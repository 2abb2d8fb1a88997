/*
 * Adds the isPix flag of an AdministradoraCartaoRequest to the URI built for the
 * ListAdministradoraCartao request.
 */
using ApiDroid.Requests;
using System.Text;

namespace ApiDroid.Providers.Parameters
{
    public class AdministradoraCartaoProviderParameter
    {
        public static void addListAtivos(StringBuilder requestUri, ModelBaseDroid entity)
        {
            // Any other entity type makes this cast null, and the next line throws.
            AdministradoraCartaoRequest request = entity as AdministradoraCartaoRequest;
            Api.addUriParameter(requestUri, "isPix", request.IsPix.ToString());
        }
    }
}
