/*
 * Fetches an address: getEndereco builds the EnderecoWS.svc/getEndereco URL, has
 * addRequestParameters add the request under RequestType.GetEndereco, then returns an
 * EnderecoResponseDroid.
 */
using ApiDroid.Requests;
using ApiDroid.Responses;
using System.Text;

namespace ApiDroid.Providers
{
    public class EnderecoProvider : Api
    {
        public EnderecoProvider() : base()
        {

        }

        public EnderecoResponseDroid getEndereco(EnderecoRequest request)
        {
            StringBuilder uri = new StringBuilder(URL + "/EnderecoWS.svc/getEndereco");
            addRequestParameters(uri, RequestType.GetEndereco, request);

            return request<EnderecoResponseDroid>(uri);
        }
    }
}
