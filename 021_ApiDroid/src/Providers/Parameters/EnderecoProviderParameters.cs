/*
 * Adds the cep value of an EnderecoRequest to the GetEndereco URI. Any other entity type makes the
 * cast null.
 */
using ApiDroid.Requests;
using System.Text;

namespace ApiDroid.Providers.Parameters
{
    public class EnderecoProviderParameters
    {
        public static void addGetEnderecoParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            EnderecoRequest request = entity as EnderecoRequest;
            Api.addUriParameter(requestUri, "cep", request.Cep.ToString());
        }
    }
}
