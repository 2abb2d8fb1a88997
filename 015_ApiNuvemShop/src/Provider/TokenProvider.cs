using ApiNuvemShop.Request;
using ApiNuvemShop.Response;
using System.Text;

namespace ApiNuvemShop.Provider
{
    /// <summary>
    /// Posts the authorization code to the token address (UrlToken) and returns the store's access
    /// token and id.
    /// </summary>
    public class TokenProvider : Api
    {
        public TokenResponse postToken(TokenRequest request)
        {
            var requestUri = new StringBuilder(ConnectionNuvemShopCore.singleton.UrlToken);
            return requestPost<TokenResponse, TokenRequest>(requestUri, request);
        }
    }
}
