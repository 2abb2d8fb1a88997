using ApiIfood.Requests;
using ApiIfood.Responses;

namespace ApiIfood.Providers
{
    /// <summary>
    /// Authentication: the user code the shop owner confirms on the marketplace, then the access
    /// token made from it and renewed with the refresh token.
    /// </summary>
    public class TokenProvider : API
    {
        public TokenResponse postCredenciaisAuthorizationCode(OauthRequest request) => requestForm<TokenResponse>(getUri("/authentication/v1.0/oauth/userCode"), request.toForm());

        public TokenResponse postCredenciaisAccessToken(OauthRequest request) => requestForm<TokenResponse>(getUri("/authentication/v1.0/oauth/token"), request.toForm());
    }
}
