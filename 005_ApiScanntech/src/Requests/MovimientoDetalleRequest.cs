/*
 * One sold item line as JSON: article code, barcode, description, quantity, unit and total
 * amounts, discount and surcharge, plus an optional promotion discount classification.
 */
using Newtonsoft.Json;

namespace ApiScanntech.Requests
{
    [JsonObject(MemberSerialization.OptOut)]
    public class MovimientoDetalleRequest
    {
        public string codigoArticulo { get; set; }
        public string codigoBarras { get; set; }
        public string descripcionArticulo { get; set; }
        public decimal cantidad { get; set; }
        public decimal importeUnitario { get; set; }
        public decimal importe { get; set; }
        public decimal descuento { get; set; }
        public decimal recargo { get; set; }

        /// <summary>
        /// Holds the promotion discount that applies to this line.
        /// </summary>
        public ClasificacionDescuentoRequest clasificacionDescuento { get; set; }
    }
}
