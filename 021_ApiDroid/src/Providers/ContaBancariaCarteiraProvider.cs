using ApiDroid.Requests;
using ApiDroid.Responses;
using System;
using System.Text;

namespace ApiDroid.Providers
{
    /// <summary>
    /// Client for the wallet services, with a legacy query-string route and a web POST route.
    /// </summary>
    public class ContaBancariaCarteiraProvider : Api
    {
        /// <summary>
        /// Base segment for the web route. It differs from ContaBancariaProvider's "contaBancaria",
        /// so the two must not be swapped.
        /// </summary>
        public const string pathBaseForWeb = "contaBancariaCarteira";
        public ContaBancariaCarteiraProvider() : base() { }

        public ContaBancariaCarteiraProvider(Guid publicToken) : base(publicToken) { }

        /// <summary>
        /// Este metodo ira listar todas as carteiras de recebimento e pagamento ativas no sistema.
        /// </summary>
        /// <returns>Retorna a listagem de carteiras, com os objetos das formas de pagamento vinculados, caso exista.</returns>
        public ContaBancariaCarteiraResponseDroid listAtivos(ContaBancariaCarteiraRequest request)
        {
            StringBuilder uri = new StringBuilder(URL + "/ContaBancariaCarteiraWS.svc/listAtivos");

            // ListCarteira decides which request fields become query parameters.
            addRequestParameters(uri, RequestType.ListCarteira, request);

            return request<ContaBancariaCarteiraResponseDroid>(uri);
        }

        /// <summary>
        /// Este metodo ira listar todas as carteiras de recebimento e pagamento ativas no sistema.
        /// </summary>
        /// <returns>Retorna a listagem de carteiras, com os objetos das formas de pagamento vinculados, caso exista.</returns>
        public ContaBancariaCarteiraResponseDroid listAtivosForWeb(ContaBancariaCarteiraRequest request)
        {
            StringBuilder uriPath = createDefaultUriPathWeb(pathBaseForWeb);
            // The web action name differs from the legacy one ("listAtivos"), so both must be kept
            // in step with the server separately.
            addUriPath(uriPath, "listAtivosForDroid");

            return requestPost<ContaBancariaCarteiraResponseDroid, ContaBancariaCarteiraRequest>(uriPath, request);
        }
    }
}
