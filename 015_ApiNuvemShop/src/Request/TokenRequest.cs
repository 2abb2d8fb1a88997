namespace ApiNuvemShop.Request
{
    /// <summary>
    /// Trades the authorization code the shop owner copies from the store for an access token.
    /// </summary>
    public class TokenRequest : Model.ModelBaseNuvemShop
    {
        public const string CLIENT_ID = "<CLIENT_ID_NUVEMSHOP>";
        public const string CLIENT_SECRET = "<CLIENT_SECRET_NUVEMSHOP>";

        public string client_id { get; set; }
        public string client_secret { get; set; }
        public string grant_type { get; set; }
        public string code { get; set; }

        public static TokenRequest fillForSave(string authorizationCode)
        {
            return new TokenRequest
            {
                client_id = CLIENT_ID,
                client_secret = CLIENT_SECRET,
                grant_type = "authorization_code",
                code = authorizationCode
            };
        }
    }
}
