/*
 * One promotion as listed in NuevasPromocionesResponse results: id, title, description, promotion
 * type, author, the conditions and benefits in detalles, the validity window from vigenciaDesde to
 * vigenciaHasta, and how many times it may apply per ticket.
 */
using System;
using ApiScanntech.Enums;
using ApiScanntech.Models;
using Newtonsoft.Json;

namespace ApiScanntech.Response
{
    [JsonObject(MemberSerialization.OptOut)]
    public class InfoPromocionResponse : ModelBaseScanntech
    {
        public int id { get; set; }
        public string titulo { get; set; }
        public string descripcion { get; set; }
        public TIPO_PROMOCION tipo { get; set; }
        public InfoEmpresaResponse autor { get; set; }
        public DetallePromocionResponse detalles { get; set; }
        public DateTime vigenciaDesde { get; set; }
        public DateTime vigenciaHasta { get; set; }
        public int limitePromocionesPorTicket { get; set; }
    }
}
