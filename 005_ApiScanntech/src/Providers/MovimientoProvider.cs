/*
 * Sends sales movements to Scanntech and fetches the list of movements it asks to be resent. Both
 * methods build the URI in the same order, MovimientoUrl, then the path parameters for the request
 * type, then the endpoint, because each call appends to the one builder. Sending is a POST
 * returning one response, and the resend check is a GET returning a list.
 */
using ApiScanntech.Enums;
using ApiScanntech.Providers.Parameters;
using ApiScanntech.Requests;
using ApiScanntech.Response;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using Util.Extensions;

namespace ApiScanntech.Providers
{
    public class MovimientoProvider : API
    {

        public MovimientoProvider()
        {

        }

        public MovivimientoResponse sendMovimiento(MovimientoRequest obj)
        {
            var requestUri = new StringBuilder(MovimientoUrl);
            addRequestPathParameters(requestUri, REQUEST_TYPE.ENVIAR_MOVIMENTO);
            addUriEndPoint(requestUri, MovimientoRequest.MovimientosEndPoint);

            return request<MovivimientoResponse, MovimientoRequest>(HttpMethod.Post, requestUri, obj);
        }

        public List<SolicitudeResponse> checkReenvioMovimiento(SolicitudeRequest obj)
        {

            var requestUri = new StringBuilder(MovimientoUrl);
            addRequestPathParameters(requestUri, REQUEST_TYPE.SOLICITACAO_REENVIO_MOVIMENTO);
            addUriEndPoint(requestUri, SolicitudeRequest.SolicitudeMovimientosEndPoint);

            return requestList<SolicitudeResponse, SolicitudeRequest>(HttpMethod.Get, requestUri, obj);
        }

    }
}
