/*
 * Calls the TelriBex ping endpoint and returns the message text it sends back.
 */
using ApiTelriBex.Entities;
using ApiTelriBex.Providers;

namespace BLL.TelriBex
{
    public class PingBLL
    {
        public static string eventPing()
        {
            Ping ping = new PingProvider().getPing();

            return ping.mensagem;
        }
    }
}
