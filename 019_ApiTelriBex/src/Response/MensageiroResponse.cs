/*
 * Messenger reply model with status and msg text fields.
 */
using ApiTelriBex.Models;

namespace ApiTelriBex.Response
{
    public class MensageiroResponse : BaseResponse
    {
        public string status { get; set; }
        public string msg { get; set; }
    }
}
