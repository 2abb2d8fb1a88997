/*
 * Appends the ide and combinado query parameters, taken from a CombinadoRequest, to a request URI
 * being built.
 */
using ApiDroid.Requests;
using System.Text;

namespace ApiDroid.Providers.Parameters
{
    public class CombinadoProviderParameter
    {
        public static void addListCombinadosByProdutoParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            // The entity must be a CombinadoRequest; otherwise the cast yields null and the next
            // line throws.
            CombinadoRequest combinado = entity as CombinadoRequest;
            Api.addUriParameter(requestUri, "ide", combinado.IdeCombinadoClassificacao.ToString());
            Api.addUriParameter(requestUri, "combinado", combinado.Combinado.ToString());
        }
    }
}
