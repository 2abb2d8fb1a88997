/*
 * JSON object tying a discount amount and a quantity to a promotion id, nested inside
 * MovimientoDetalleRequest.
 */
using Newtonsoft.Json;

namespace ApiScanntech.Requests
{
    [JsonObject(MemberSerialization.OptOut)]
    public class ClasificacionDescuentoRequest
    {
        public string idPromocion { get; set; }
        public decimal cantidad { get; set; }
        public decimal descuento { get; set; }
    }
}
