/*
 * Holds the process-wide connection settings for the store API in one lazily created instance. The
 * private constructor fixes the base and token addresses; AccessToken and UserId are assigned from
 * outside. Api.createHttpClient reads the token from this instance, and isValid checks both values
 * before work that needs them.
 */
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace ApiNuvemShop
{
    public class ConnectionNuvemShopCore
    {
        #region Attributes

        public string UrlBase { get; set; }
        public string UrlToken { get; set; }
        public string AccessToken { get; set; }
        public string UserId { get; set; }

        static ConnectionNuvemShopCore instance;

        #endregion Attributes

        #region Constructor

        ConnectionNuvemShopCore()
        {
            UrlBase = "https://api.tiendanube.com/v1";
            UrlToken = "https://www.tiendanube.com/apps/authorize/token";
        }

        /// <summary>
        /// Created on first access and shared by all callers, so a token set once is seen by every
        /// later request.
        /// </summary>
        public static ConnectionNuvemShopCore singleton
        {
            get
            {
                if (instance == null)
                    instance = new ConnectionNuvemShopCore();
                return instance;
            }
        }

        #endregion Constructor

        #region Methods Validation

        public bool isValidAccessToken
        {
            // Tests the shared instance's token rather than this object's, which is the same
            // object as long as only the singleton exists.
            get => singleton.AccessToken.isNotEmpty();
        }

        /// <summary>
        /// Checks the token first and then UserId, throwing ExceptionFP for the first one that is
        /// missing.
        /// </summary>
        public static void isValid()
        {
            if (!singleton.isValidAccessToken)
                throw new ExceptionFP("Não foi possível identificar o AccessToken do NuvemShop.");

            if (singleton.UserId.isEmpty())
                throw new ExceptionFP("Não foi possível identificar o UserId do NuvemShop.");
        }

        #endregion Methods Validation
    }
}
