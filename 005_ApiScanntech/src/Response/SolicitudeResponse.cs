/*
 * Reply carrying a date and a register code, which default to Tool.getDefaultDateTime and zero
 * when the JSON omits them.
 */
using System;
using Newtonsoft.Json;
using Util;

namespace ApiScanntech.Response
{
    [JsonObject(MemberSerialization.OptOut)]
    public class SolicitudeResponse : BaseResponseScanntech
    {
        public DateTime fecha { get; set; }
        public int codigoCaja { get; set; }

        public SolicitudeResponse()
        {
            fecha = Tool.getDefaultDateTime();
            codigoCaja = 0;
        }
    }
}
