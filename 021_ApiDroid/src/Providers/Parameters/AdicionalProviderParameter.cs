/*
 * Adds the codProduto query parameter, read from an AdicionalRequest, to the URI of the
 * LIST_ADICIONAIS_BY_PRODUTO request.
 */
using System.Text;
using ApiDroid.Requests;

namespace ApiDroid.Providers.Parameters
{
    public class AdicionalProviderParameter
    {
        public static void addListAdicionaisByProdutoParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            // The as cast gives null for any other entity type, so the next line then throws.
            AdicionalRequest request = entity as AdicionalRequest;

            Api.addUriParameter(requestUri, "codProduto",(request.CodProduto).ToString());
        }
    }
}
