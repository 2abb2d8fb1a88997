/*
 * Appends movement path parameters read from the shared ConnectionScanntechCore instance: company,
 * store and register for posting, and only company and store for the resend query.
 */
using System.Text;
using Util.Extensions;

namespace ApiScanntech.Providers.Parameters
{
    public class MovimientoProviderParameter
    {
        public static void addPostMovimentoPathParameters(StringBuilder requestUri)
        {
            // The three are appended in this order, so the path reads company, store, register;
            // IdCaja is whatever fillForSendMovimento last stored on the connection.
            API.addUriPathParameter(requestUri, ConnectionScanntechCore.get.getIdEmpresaParameter(), ConnectionScanntechCore.get.IdEmpresa.ToString());
            API.addUriPathParameter(requestUri, ConnectionScanntechCore.get.getIdLocalParameter(), ConnectionScanntechCore.get.IdLocal.ToString());
            API.addUriPathParameter(requestUri, ConnectionScanntechCore.get.getIdCajaParameter(), ConnectionScanntechCore.get.IdCaja.ToString());
        }

        public static void addSolicitudeMovimientoPathParameters(StringBuilder requestUri)
        {
            API.addUriPathParameter(requestUri, ConnectionScanntechCore.get.getIdEmpresaParameter(), ConnectionScanntechCore.get.IdEmpresa.ToString());
            API.addUriPathParameter(requestUri, ConnectionScanntechCore.get.getIdLocalParameter(), ConnectionScanntechCore.get.IdLocal.ToString());
        }
    }
}
