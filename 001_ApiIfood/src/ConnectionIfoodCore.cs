using System;
using Util;
using Util.Extensions;

namespace ApiIfood
{
    /// <summary>
    /// The address, client credentials and the current store's authorization that every request
    /// reads. BridgeConfigIFoodBLL fills the store part before each store's calls.
    /// </summary>
    public class ConnectionIfoodCore
    {
        private static ConnectionIfoodCore instance;

        public string Host { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string grantType { get; set; }
        public bool ModoDebug { get; set; }
        public Guid TabelaPrecoPadrao__Ide { get; set; }

        public string verificationUrlComplete { get; set; }
        public string userCode { get; set; }
        public string authorizationCodeVerifier { get; set; }
        public string authorizationCode { get; set; }
        public string accessToken { get; set; }
        public string refreshToken { get; set; }
        /// <summary>
        /// When the access token expires.
        /// </summary>
        public DateTime SessionLifetime { get; set; }
        public string UsernameRestaurante { get; set; }
        public Guid MerchantId { get; set; }

        private ConnectionIfoodCore()
        {
            Host = API.URL;
            ClientId = ClientSecret = grantType = string.Empty;
            verificationUrlComplete = userCode = authorizationCodeVerifier = authorizationCode = accessToken = refreshToken = UsernameRestaurante = string.Empty;
            SessionLifetime = Tool.getDefaultDateTime();
        }

        public static ConnectionIfoodCore get
        {
            get
            {
                if (instance == null)
                    instance = new ConnectionIfoodCore();
                return instance;
            }
        }

        /// <summary>
        /// True while there is an access token that has not expired.
        /// </summary>
        public bool isValidToken => accessToken.isNotEmpty() && SessionLifetime > DateTime.Now;
    }
}
