/*
 * One payment entry as JSON, with the payment type sent as a plain integer.
 */
using Newtonsoft.Json;

namespace ApiScanntech.Requests
{
    [JsonObject(MemberSerialization.OptOut)]
    public class MovimientoPagoRequest
    {
        /// <summary>
        /// Numeric payment-type codes; getCodigoMonedaByTipoMovimentoFinanceiro in ToolScanntech
        /// converts them to int for codigoTipoPago.
        /// </summary>
        public enum CODIGO_TIPO_PAGO
        {
            EFECTIVO = 9,
            CREDITO = 10,
            CHEQUE = 11,
            VALE = 12,
            DEBITO = 13,

        }
        
        public int codigoTipoPago { get; set; }
        public string codigoMoneda { get; set; }
        public decimal importe { get; set; }
        public decimal cotizacion { get; set; }
        public string documentoCliente { get; set; }
        public string bin { get; set; }
        public string codigoTarjeta { get; set; }
    }
}
