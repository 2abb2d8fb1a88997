/*
 * Wraps two bank-account endpoints. list builds its URL from URL plus the ContaBancariaWS.svc
 * service path and hands it to addRequestParameters with RequestType.ListContaBancaria.
 * listAtivosForWeb builds a path under the contaBancaria web base and passes it to requestPost.
 */
using ApiDroid.Requests;
using ApiDroid.Responses;
using System;
using System.Text;

namespace ApiDroid.Providers
{
    public class ContaBancariaProvider : Api
    {
        public const string pathBaseForWeb = "contaBancaria";
        public ContaBancariaProvider() : base() { }

        public ContaBancariaProvider(Guid publicToken) : base(publicToken) { }

        public ContaBancariaResponseDroid list(ContaBancariaRequest request)
        {
            StringBuilder uri = new StringBuilder(URL + "/ContaBancariaWS.svc/list");

            addRequestParameters(uri, RequestType.ListContaBancaria, request);

            return request<ContaBancariaResponseDroid>(uri);
        }

        /// <summary>
        /// Unlike list, this method does not give the request to addRequestParameters; the whole
        /// object goes to requestPost with the listForDroid path.
        /// </summary>
        public ContaBancariaResponseDroid listAtivosForWeb(ContaBancariaRequest request)
        {
            StringBuilder uriPath = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(uriPath, "listForDroid");

            return requestPost<ContaBancariaResponseDroid, ContaBancariaRequest>(uriPath, request);
        }
    }
}
