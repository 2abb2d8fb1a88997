/*
 * Appends daily-closure path parameters from the shared connection settings: company and store for
 * both calls, plus the register id only when posting a closure.
 */
using System.Text;

namespace ApiScanntech.Providers.Parameters
{
    public class CierreDiarioProviderParameter
    {
        public static void addPostCierreDiarioPathParameters(StringBuilder requestUri)
        {
            API.addEmpresaAndLocalParameters(requestUri);
            API.addUriPathParameter(requestUri, ConnectionScanntechCore.get.getIdCajaParameter(), ConnectionScanntechCore.get.IdCaja.ToString());
        }

        public static void addSolicitudeCierreDiarioPathParameters(StringBuilder requestUri)
        {
            API.addEmpresaAndLocalParameters(requestUri);
        }
    }
}
