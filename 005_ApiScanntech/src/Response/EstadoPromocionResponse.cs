/*
 * Reply telling whether new promotions exist, plus the base error fields.
 */
using Newtonsoft.Json;

namespace ApiScanntech.Response
{
    [JsonObject(MemberSerialization.OptOut)]
    public class EstadoPromocionResponse : BaseResponseScanntech
    {
        public bool nuevasPromociones { get; set; }
    }
}
