/*
 * Sends the product name under the key nome for a name search. A non-ProdutoRequest entity gives a
 * null cast, and the property read then throws.
 */
using ApiDroid.Requests;
using System.Text;

namespace ApiDroid.Providers.Parameters
{
    public class ProdutoProviderParameter
    {
        public static void addListProdutosByNomeParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            ProdutoRequest request = entity as ProdutoRequest;

            Api.addUriParameter(requestUri, "nome", request.ProdutoNome.ToString());
        }
    }
}
