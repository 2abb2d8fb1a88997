using System;

namespace ApiMercos
{
    /// <summary>
    /// The sales force service's address and the company's token, set at login and before each
    /// sync.
    /// </summary>
    public class ConnectionMercosCore
    {
        private static ConnectionMercosCore instance;

        public string UrlBase { get; set; }
        public Guid CompanyToken { get; set; }
        public bool ModoDebug { get; set; }

        private ConnectionMercosCore()
        {
            UrlBase = string.Empty;
        }

        public static ConnectionMercosCore singleton
        {
            get
            {
                if (instance == null)
                    instance = new ConnectionMercosCore();
                return instance;
            }
        }
    }
}
