/*
 * Appends company and store path parameters, the only ones the new-promotions listing uses.
 */
using System.Text;

namespace ApiScanntech.Providers.Parameters
{
    public class PromocionProviderParameter
    {
        public static void addListNuevasPromocionesPathParameters(StringBuilder requestUri)
        {
            API.addEmpresaAndLocalParameters(requestUri);
        }
    }
}
