/*
 * Carries one day's sales closing totals as a JSON body, filled from a FechamentoDiario record.
 */
using ApiScanntech.Models;
using Entity;
using Entity.Scanntech;
using Newtonsoft.Json;

namespace ApiScanntech.Requests
{
    [JsonObject(MemberSerialization.OptOut)]
    public class CierreDiarioRequest : ModelBaseScanntech
    {
        public const string SendCierresDiariosEndPoint = "cierresDiarios";
        
        
        public string fechaVentas { get; set; }
        public int cantidadMovimientos { get; set; }
        public decimal montoVentaLiquida { get; set; }
        public decimal montoCancelaciones { get; set; }
        public int cantidadCancelaciones { get; set; }


        /// <summary>
        /// Besides building the request, it writes the record's IdCaixa into the shared
        /// ConnectionScanntechCore IdCaja, so code that reads IdCaja afterwards sees this register.
        /// </summary>
        public static CierreDiarioRequest fillForSendMovimento(FechamentoDiario fechamentoDiario)
        {
            var cierreDiarioRequest = new CierreDiarioRequest();
            ConnectionScanntechCore.get.IdCaja = fechamentoDiario.IdCaixa;
            
            // The format gives a four-digit year, two-digit month and two-digit day joined by
            // hyphens.
            cierreDiarioRequest.fechaVentas = fechamentoDiario.Data.ToString("yyyy-MM-dd");
            cierreDiarioRequest.cantidadMovimientos = fechamentoDiario.QtdeMovimentos;
            cierreDiarioRequest.montoVentaLiquida = fechamentoDiario.ValorFinalMovimentos;
            cierreDiarioRequest.cantidadCancelaciones = fechamentoDiario.QtdeCancelamentos;
            cierreDiarioRequest.montoCancelaciones = fechamentoDiario.ValorCancelamentos;

            return cierreDiarioRequest;
        }
    }
}
