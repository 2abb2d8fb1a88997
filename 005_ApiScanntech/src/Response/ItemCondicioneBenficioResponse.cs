/*
 * A condition or benefit quantity together with the articles it covers.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ApiScanntech.Response
{
    [JsonObject(MemberSerialization.OptOut)]
    public class ItemCondicioneBenficioResponse
    {
        public decimal cantidad { get; set; }
        public List<ArticuloResponse> articulos { get; set; }
    }
}
