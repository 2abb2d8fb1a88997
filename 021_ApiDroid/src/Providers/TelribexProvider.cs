/*
 * Calls importarPedido on TelriBexWS.svc under the inherited URL and returns the
 * TelriBexResponseDroid.
 */
using ApiDroid.Requests;
using ApiDroid.Responses;
using System.Text;

namespace ApiDroid.Providers
{
    public class TelribexProvider : Api
    {
        public TelribexProvider() : base() { }

        public TelriBexResponseDroid importarPedido(TelriBexRequest request)
        {
            StringBuilder requestUri = new StringBuilder(URL + "/TelriBexWS.svc/importarPedido");
            // Parameters must be added before request receives the builder, or they are not sent.
            this.addRequestParameters(requestUri, RequestType.ImportaPedido, request);
            return this.request<TelriBexResponseDroid>(requestUri);
        }
    }
}
