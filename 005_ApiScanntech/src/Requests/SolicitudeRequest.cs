/*
 * Carries no data of its own and only holds the resend-query endpoints that the movement and
 * daily-closure providers append.
 */
using ApiScanntech.Models;
using Newtonsoft.Json;
using System;

namespace ApiScanntech.Requests
{
    [JsonObject(MemberSerialization.OptOut)]
    public class SolicitudeRequest : ModelBaseScanntech
    {
        public const String SolicitudeCierresDiariosEndPoint = "solicitudes/cierresDiarios";
        public const String SolicitudeMovimientosEndPoint = "solicitudes/movimientos";
    }
}
