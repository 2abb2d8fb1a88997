/*
 * Name and barcode of one article listed in a promotion condition or benefit.
 */
using Newtonsoft.Json;

namespace ApiScanntech.Response
{
    [JsonObject(MemberSerialization.OptOut)]
    public class ArticuloResponse
    {
        public string nombre { get; set; }
        public string codigoBarras { get; set; }
    }
}
