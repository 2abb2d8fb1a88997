namespace ApiIfood.Responses
{
    /// <summary>
    /// Reply of the authentication calls: the user code step (verifier, code and link the shop
    /// owner opens) or the token step (access and refresh tokens). expiresIn is in seconds.
    /// </summary>
    public class TokenResponse
    {
        public string userCode { get; set; }
        public string authorizationCodeVerifier { get; set; }
        public string verificationUrlComplete { get; set; }
        public string accessToken { get; set; }
        public string refreshToken { get; set; }
        public int expiresIn { get; set; }

        public TokenResponse()
        {
            userCode = authorizationCodeVerifier = verificationUrlComplete = accessToken = refreshToken = string.Empty;
        }
    }
}
