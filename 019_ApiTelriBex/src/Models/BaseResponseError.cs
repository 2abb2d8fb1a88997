/*
 * One error reported by the server: a message and the field it concerns, both empty by default.
 */
namespace ApiTelriBex.Models
{
    public class BaseResponseError
    {
        public string mensagem { get; set; }
        public string campo { get; set; }

        public BaseResponseError()
        {
            mensagem = string.Empty;
            campo = string.Empty;
        }
    }
}
