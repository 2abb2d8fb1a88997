/*
 * Obtains and renews iFood OAuth credentials and stores them on a BridgeConfigIFood.
 * generateAuthCode starts authorization by saving the user code, verification URL, verifier and
 * expiry. generateAccessToken loads the configuration into the connection and acts only when the
 * connection reports an invalid token. In that case it refreshes when an access token already
 * exists, or otherwise requests a new one through createToken, and then saves all iFood
 * configurations of the logged-in bridge. Expiry is always computed as the current time plus
 * expiresIn seconds.
 */
using ApiIfood.Providers;
using ApiIfood.Requests;
using ApiIfood.Responses;
using DAL;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Data.SqlClient;
using ApiIfood;
using Entity.Configs;
using Util.Exceptions;
using Util.Extensions;
using BLL.Configs;
using Util;

namespace BLL.Ifood
{
    public class TokenIfoodBLL
    {
        public static void generateAuthCode(Entity.Configs.BridgeConfigIFood bridgeConfigIFood)
        {
            DateTime selDateExpireInIFood = System.DateTime.Now;

            // An empty authorizationCodeVerifier in the response is treated as failure and raises
            // an error that points at the clientId. Otherwise the verification data is stored on
            // the configuration.
            TokenResponse selTokenResponse = new TokenProvider().postCredenciaisAuthorizationCode(new OauthRequest().createRequestAuthorizationCode());

            if (selTokenResponse.authorizationCodeVerifier.isNotEmpty())
            {
                bridgeConfigIFood.VerificationUrlComplete = selTokenResponse.verificationUrlComplete;
                bridgeConfigIFood.UserCode = selTokenResponse.userCode;
                bridgeConfigIFood.AuthorizationCodeVerifierIFood = selTokenResponse.authorizationCodeVerifier;
                // For example, an expiresIn of 600 sets the expiry ten minutes after now.
                bridgeConfigIFood.DateExpireInIFood = System.DateTime.Now.AddSeconds(selTokenResponse.expiresIn);
            }
            else
                throw new ExceptionFP($@"Não foi possível gerar um authorization code, verifique os dados do clientId");
        }

        public static void generateAccessToken(Entity.Configs.BridgeConfigIFood bridgeConfigIFood)
        {
            BridgeConfigIFoodBLL.preencherDadosLojaConnectionIFood(bridgeConfigIFood);

            // A valid token leaves the configuration untouched and skips the save.
            if (!ConnectionIfoodCore.get.isValidToken)
            {
                if (ConnectionIfoodCore.get.accessToken.isNotEmpty())
                {
                    // The refresh request is built by createRequestRefreshToken. The new access
                    // token, refresh token and expiry overwrite the stored ones.
                    TokenResponse selTokenResponse = new TokenProvider().postCredenciaisAccessToken(new OauthRequest().createRequestRefreshToken());

                    bridgeConfigIFood.AccessTokenIFood = selTokenResponse.accessToken;
                    bridgeConfigIFood.RefreshTokenIFood = selTokenResponse.refreshToken;
                    bridgeConfigIFood.DateExpireInIFood = System.DateTime.Now.AddSeconds(selTokenResponse.expiresIn);

                    //--> Preenche novamente os dados para busca da loja
                    BridgeConfigIFoodBLL.preencherDadosLojaConnectionIFood(bridgeConfigIFood);
                }
                else
                {
                    createToken(bridgeConfigIFood);
                }

                // -- > Salva os dados na base
                BridgeConfigIFoodBLL.save(Login.get.Bridge.ListaBridgeConfigIFood);
            }
        }

        /// <summary>
        /// Requests an access token with the authorization-code request. The stored tokens and
        /// expiry change only when the response carries a non-empty access token. Otherwise the
        /// configuration is left as it was and no error is raised.
        /// </summary>
        public static void createToken(Entity.Configs.BridgeConfigIFood bridgeConfigIFood)
        {
            BridgeConfigIFoodBLL.preencherDadosLojaConnectionIFood(bridgeConfigIFood);

            TokenResponse selTokenResponse = new TokenProvider().postCredenciaisAccessToken(new OauthRequest().createRequestAccessToken());

            if (selTokenResponse.accessToken.isNotEmpty())
            {
                bridgeConfigIFood.AccessTokenIFood = selTokenResponse.accessToken;
                bridgeConfigIFood.RefreshTokenIFood = selTokenResponse.refreshToken;
                bridgeConfigIFood.DateExpireInIFood = System.DateTime.Now.AddSeconds(selTokenResponse.expiresIn);
            }

        }
    }
}
