/*
 * Result of the token exchange; JsonProperty maps access_token and user_id onto the AccessToken
 * and UserId names that ConnectionNuvemShopCore uses.
 */
using Newtonsoft.Json;

namespace ApiNuvemShop.Response
{
    public class TokenResponse : BaseResponseNuvemShop
    {
        #region Properties

        [JsonProperty("access_token")]
        public string AccessToken { get; set; }
        [JsonProperty("user_id")]

        public string UserId { get; set; }

        #endregion Properties
    }
}
