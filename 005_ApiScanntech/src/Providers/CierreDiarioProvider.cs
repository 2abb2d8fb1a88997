/*
 * Builds the Scanntech URIs for daily closures and sends them through the base API helpers. The
 * URI starts from MovimientoUrl, gets the path parameters for the request type, then the endpoint
 * segment, in that order because each call appends to the same builder. Sending a closure is a
 * POST that returns one response, while asking which closures must be resent is a GET that returns
 * a list.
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
    public class CierreDiarioProvider : API
    {

        public CierreDiarioProvider()
        {

        }

        public CierreDiarioResponse sendCierreDiario(CierreDiarioRequest obj)
        {
            var requestUri = new StringBuilder(MovimientoUrl);
            addRequestPathParameters(requestUri, REQUEST_TYPE.ENVIAR_FECHAMENTO_DIARIO);
            addUriEndPoint(requestUri, "cierresDiarios");

            return request<CierreDiarioResponse, CierreDiarioRequest>(HttpMethod.Post, requestUri, obj);
        }

        public List<SolicitudeResponse> checkReenvioCierreDiarios(SolicitudeRequest obj) {

            var requestUri = new StringBuilder(MovimientoUrl);
            addRequestPathParameters(requestUri, REQUEST_TYPE.SOLICITACAO_REENVIO_FECHAMENTO_DIARIO);
            addUriEndPoint(requestUri, SolicitudeRequest.SolicitudeCierresDiariosEndPoint);
               
            return requestList<SolicitudeResponse, SolicitudeRequest>(HttpMethod.Get, requestUri, obj);
        }
    }
}
