using System.Collections.Generic;
using Util.Extensions;

namespace ApiIfood.Requests
{
    /// <summary>
    /// Fields of the authentication calls, sent as a form: the user code step needs only the
    /// client id; the token step the client credentials plus the authorization code (first token)
    /// or the refresh token.
    /// </summary>
    public class OauthRequest
    {
        public const string REFRESH_TOKEN = "refresh_token";

        public string grantType { get; set; }
        public string clientId { get; set; }
        public string clientSecret { get; set; }
        public string authorizationCode { get; set; }
        public string authorizationCodeVerifier { get; set; }
        public string refreshToken { get; set; }

        public OauthRequest createRequestAuthorizationCode()
        {
            clientId = ConnectionIfoodCore.get.ClientId;
            return this;
        }

        public OauthRequest createRequestAccessToken()
        {
            grantType = ConnectionIfoodCore.get.grantType;
            clientId = ConnectionIfoodCore.get.ClientId;
            clientSecret = ConnectionIfoodCore.get.ClientSecret;
            authorizationCode = ConnectionIfoodCore.get.authorizationCode;
            authorizationCodeVerifier = ConnectionIfoodCore.get.authorizationCodeVerifier;
            return this;
        }

        public OauthRequest createRequestRefreshToken()
        {
            grantType = REFRESH_TOKEN;
            clientId = ConnectionIfoodCore.get.ClientId;
            clientSecret = ConnectionIfoodCore.get.ClientSecret;
            refreshToken = ConnectionIfoodCore.get.refreshToken;
            return this;
        }

        /// <summary>
        /// The filled fields, by name, for the form body.
        /// </summary>
        public Dictionary<string, string> toForm()
        {
            var form = new Dictionary<string, string>();
            void add(string name, string value) { if (value.isNotEmpty()) form.Add(name, value); }

            add(nameof(grantType), grantType);
            add(nameof(clientId), clientId);
            add(nameof(clientSecret), clientSecret);
            add(nameof(authorizationCode), authorizationCode);
            add(nameof(authorizationCodeVerifier), authorizationCodeVerifier);
            add(nameof(refreshToken), refreshToken);
            return form;
        }
    }
}
