/*
 * Request models for promotion queries: each factory fills one field, state or date, and leaves
 * the other null, which ToJson omits.
 */
using ApiScanntech.Enums;
using ApiScanntech.Models;
using Newtonsoft.Json;
using System;
using Util.Extensions;

namespace ApiScanntech.Requests
{
    [JsonObject(MemberSerialization.OptOut)]
    public class PromocionRequest : ModelBaseScanntech
    {
        public const String checkNuevasPromocionesEndPoint = "promociones/ultimas";
        /// <summary>
        /// Endpoint that PromocionProvider.listNovas appends; the state travels there as a query
        /// parameter.
        /// </summary>
        public const String nuevasPromocionesEndPoint = "promocionesConLimitePorTicket";

        public String Estado { get; set; }
        public String Fecha { get; set; } // YYYY-MM-DDThh:mm:ss[.SSS][±hh:mm]

        /// <summary>
        /// Consulta as promocoes atualizadas recentemente
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static PromocionRequest fillForCheckNuevasPromociones(DateTime data)
        {
            var request = new PromocionRequest();
            // The date is converted with toScanntechFormat to match the format noted on Fecha.
            request.Fecha = data.toScanntechFormat();
            return request;
        }

        /// <summary>
        /// Consulta as promocoes por estado
        /// </summary>
        /// <param name="estado"></param>
        /// <returns></returns>
        public static PromocionRequest fillForListPromocoes(ESTADO_PROMOCION estado)
        {
            var request = new PromocionRequest();
            // The state's description, not its numeric value, is what gets sent.
            request.Estado = estado.toStringDescription();
            return request;
        }

    }
}
