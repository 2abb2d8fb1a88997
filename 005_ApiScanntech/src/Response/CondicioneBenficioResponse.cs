/*
 * Wraps the item list of a promotion's conditions or benefits.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ApiScanntech.Response
{
    [JsonObject(MemberSerialization.OptOut)]
    public class CondicioneBenficioResponse
    {
        public List<ItemCondicioneBenficioResponse> items { get; set; }
    }
}
