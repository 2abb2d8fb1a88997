/*
 * Messenger provider whose send builds and returns a new MensageiroResponse without sending a
 * request.
 */
using ApiTelriBex.Response;

namespace ApiTelriBex.Providers
{
    public class MensageiroProvider : Api
    {

        public MensageiroResponse send(int filial, int codigoClientePedido, string msg)
        {
            return new MensageiroResponse();
        }
    }
}
