using ApiNuvemShop;
using ApiNuvemShop.Provider;
using ApiNuvemShop.Request;
using BLL.Configs;
using Entity.Configs;

namespace BLL.NuvemShop
{
    /// <summary>
    /// Trades the authorization code the shop owner copies from the store for the access token,
    /// which is kept (encrypted) in the settings and on the screen's config.
    /// </summary>
    public class TokenNuvemShopBLL
    {
        public static void generateAccessToken(string authorizationCode, Bridge_Config config)
        {
            ConnectionNuvemShopCore.singleton.UrlToken = config.getUrlTokenIntegracaoNuvemShop();
            var response = new TokenProvider().postToken(TokenRequest.fillForSave(authorizationCode));
            Bridge_ConfigBLL.saveAuthorizationDataNuvemShop(response);
            config.AccessTokenNuvemShop = Entity.Login.get.Bridge.AccessTokenNuvemShop;
            config.UserIdNuvemShop = Entity.Login.get.Bridge.UserIdNuvemShop;
        }
    }
}
