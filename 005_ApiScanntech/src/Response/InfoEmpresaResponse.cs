/*
 * Single-description object used as a promotion's author.
 */
using Newtonsoft.Json;

namespace ApiScanntech.Response
{
    [JsonObject(MemberSerialization.OptOut)]
    public class InfoEmpresaResponse
    {
        public string descripcion { get; set; }
    }
}
