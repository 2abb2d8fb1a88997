/*
 * Maps each request type to the routine that appends its path parameters: both movement types go
 * to MovimientoProviderParameter, both daily-closure types to CierreDiarioProviderParameter and
 * the promotions listing to PromocionProviderParameter.
 */
using ApiScanntech.Enums;
using ApiScanntech.Providers.Parameters;
using System.Text;

namespace ApiScanntech.Providers
{
    public class ProviderFactory
    {
        public static void makePathFactory(StringBuilder requestUri, REQUEST_TYPE requestType)
        {
            // Posting types add the register id and resend queries do not; a type with no case
            // leaves the builder unchanged, so its URI gets no path parameters.
            switch (requestType)
            {
                case REQUEST_TYPE.ENVIAR_MOVIMENTO:
                    MovimientoProviderParameter.addPostMovimentoPathParameters(requestUri);
                    break;
                case REQUEST_TYPE.ENVIAR_FECHAMENTO_DIARIO:
                    CierreDiarioProviderParameter.addPostCierreDiarioPathParameters(requestUri);
                    break;
                case REQUEST_TYPE.SOLICITACAO_REENVIO_FECHAMENTO_DIARIO:
                    CierreDiarioProviderParameter.addSolicitudeCierreDiarioPathParameters(requestUri);
                    break;
                case REQUEST_TYPE.SOLICITACAO_REENVIO_MOVIMENTO:
                    MovimientoProviderParameter.addSolicitudeMovimientoPathParameters(requestUri);
                    break;
                case REQUEST_TYPE.LIST_NOVAS_PROMOCOES:
                    PromocionProviderParameter.addListNuevasPromocionesPathParameters(requestUri);
                    break;
            }
        }
    }
}
