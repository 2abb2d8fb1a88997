using ApiDroid.Requests;
using ApiDroid.Responses;
using System;
using System.Text;

namespace ApiDroid.Providers
{
    /// <summary>
    /// Client for the branch services.
    /// </summary>
    public class FilialProvider : Api
    {
        public const string pathBaseForWeb = "filial";
        public FilialProvider() : base()
        {

        }

        public FilialProvider(Guid publicToken) : base(publicToken)
        {

        }

        /// <summary>
        /// Metodo ira verificar a filial de onde o computador esta logado e ira retornar assim dados ja travados basedo 
        /// no IDE da filial. se somente for o cliente o IDE busca por todas as filiais que ele é dono
        /// </summary>
        /// <returns>Retorna o ide da filial e company</returns>
        public FilialResponseDroid get()
        {
            StringBuilder uri = new StringBuilder(URL + "/FilialWS.svc/get");

            // Only the common parameters are sent, so the branch comes from whatever
            // addCommonUriParameter contributes.
            addCommonUriParameter(uri);

            return request<FilialResponseDroid>(uri);
        }

        public FilialResponseDroid getFromWeb(FilialRequest request)
        {
            StringBuilder uriPath = createDefaultUriPathWeb(pathBaseForWeb);
            // The web route gets its branch data from the POSTed request rather than from URI
            // parameters alone.
            addUriPath(uriPath, "getForDroid");

            return requestPost<FilialResponseDroid, FilialRequest>(uriPath, request);
        }
    }
}
