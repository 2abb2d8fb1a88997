/*
 * Batch of new promotions: a total count and the promotions in results, plus the base error
 * fields.
 */
using System.Collections.Generic;
using ApiScanntech.Models;
using Newtonsoft.Json;

namespace ApiScanntech.Response
{
    [JsonObject(MemberSerialization.OptOut)]
    public class NuevasPromocionesResponse : BaseResponseScanntech
    {
        public int total { get; set; }
        public List<InfoPromocionResponse> results { get; set; }
    }
}
