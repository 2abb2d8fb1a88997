/*
 * Promotion terms: condition and benefit item lists plus price, discount and pay amounts, each
 * nullable so an absent value stays null.
 */
using Newtonsoft.Json;

namespace ApiScanntech.Response
{
    [JsonObject(MemberSerialization.OptOut)]
    public class DetallePromocionResponse
    {
        public CondicioneBenficioResponse condiciones { get; set; }
        public CondicioneBenficioResponse beneficios { get; set; }
        public decimal? precio { get; set; }
        public decimal? descuento { get; set; }
        public decimal? paga { get; set; }
    }
}
