/*
 * Checks the API by sending an empty Ping and returning the mensagem field of the reply.
 */
using ApiCcmPedido.Providers;

namespace BLL.CcmPedido
{
    public class PingBLL
    {
        public static string eventPing()
        {
            ApiCcmPedido.Entities.Ping retPing = new PingProvider().getPing(new ApiCcmPedido.Entities.Ping());

            return retPing.mensagem;
        }
    }
}
