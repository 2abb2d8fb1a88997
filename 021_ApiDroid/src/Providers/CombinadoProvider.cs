using ApiDroid.Providers.Parameters;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using ApiDroid.Requests;
using ApiDroid.Responses;

namespace ApiDroid.Providers
{
    public class CombinadoProvider : Api
    {
        public CombinadoProvider()
        {

        }

        #region Métodos para consumo do WS

        /// <summary>
        /// Método para retornar os combinados através do produto informado
        /// </summary>
        /// <param name="combinadoRequest">Os parametros devem ser enviados pelo método ListCombinadosByProduto informando o (IdeCombinadoClassificacao) identificador do combinado da classificação
        /// e (Combinado) identificador do combinado</param>
        /// <returns>Este método retorna uma lista com os combinados do produto.</returns>
        public CombinadoResponseDroid listCombinadosByProduto(CombinadoRequest combinadoRequest)
        {
            // The service path goes onto the base URL first, because the query parameters added
            // next are appended to the end of the same builder.
            StringBuilder requestUri = new StringBuilder(URL + "/CombinadoWS.svc/listCombinadosByProduto");

            // Adds the classification combination id and the combination id to the URI before the
            // request is sent.
            addRequestParameters(requestUri, RequestType.ListCombinadosByProduto, combinadoRequest);

            return request<CombinadoResponseDroid>(requestUri);
        }

        #endregion
    }
}
