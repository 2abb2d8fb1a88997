/*
 * Lists promotions by state with a GET: the URI is PromocionUrl, then the path parameters, then
 * the promotions-with-ticket-limit endpoint, then the request's state as a query parameter.
 */
using ApiScanntech.Enums;
using ApiScanntech.Providers.Parameters;
using ApiScanntech.Requests;
using ApiScanntech.Response;
using System.Net.Http;
using System.Text;
using Util.Extensions;

namespace ApiScanntech.Providers
{
    public class PromocionProvider : API
    {

        public PromocionProvider()
        {

        }

        public NuevasPromocionesResponse listNovas(PromocionRequest obj)
        {
            var requestUri = new StringBuilder(PromocionUrl);
            addRequestPathParameters(requestUri, REQUEST_TYPE.LIST_NOVAS_PROMOCOES);
            addUriEndPoint(requestUri, PromocionRequest.nuevasPromocionesEndPoint);
            // obj is dereferenced here, so a null request fails before any call; its Estado is set
            // by PromocionRequest.fillForListPromocoes.
            addUriQueryParameter(requestUri, ConnectionScanntechCore.get.getEstadoPromocionParameter(), obj.Estado);

            return request<NuevasPromocionesResponse, PromocionRequest>(HttpMethod.Get, requestUri, obj);
        }
    }
}
