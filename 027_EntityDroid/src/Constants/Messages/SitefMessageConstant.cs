/*
 * Fixed values for launching the external card-payment activity: a request code, an intent action
 * string, and a default server port and host.
 */
namespace EntityDroid.Constants.Messages
{
    public class SitefMessageConstant
    {
        public const int RequestCode = 4321;
        public const string ActionActivityCliSitef = "br.com.softwareexpress.sitef.msitef.ACTIVITY_CLISITEF";
        public const int PortaPadraoServidorSitef = 4096;
        public const string IpPadraoServidorSitef = "127.0.0.1";
    }
}
