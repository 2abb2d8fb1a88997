/*
 * Holds the server host and authorization token in one shared instance, created on the first read
 * of get. Both start empty and must be set before any Api request, since createHttpClient reads
 * them on every call.
 */
namespace ApiTelriBex
{
    public class ConnectionTelriBexCore
    {
        private static ConnectionTelriBexCore instance;

        public string Host { get; set; }
        public string TokenTelriBex { get; set; }

        private ConnectionTelriBexCore()
        {
            Host = string.Empty;
            TokenTelriBex = string.Empty;
        }

        public static ConnectionTelriBexCore get
        {
            get
            {
                if (instance == null)
                    instance = new ConnectionTelriBexCore();

                return instance;
            }
        }
    }
}
