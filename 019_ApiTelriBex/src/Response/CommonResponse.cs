/*
 * General reply that adds a single mensagem text to BaseResponse.
 */
using ApiTelriBex.Models;

namespace ApiTelriBex.Response
{
    public class CommonResponse : BaseResponse
    {
        public string mensagem { get; set; }
    }
}
